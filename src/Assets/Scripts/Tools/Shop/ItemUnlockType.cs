/*
 * Lists shop item unlock kinds, each with a distinct power-of-two value.
 */
namespace TallaFen.Tools.Shop
{
    public enum ItemUnlockType
    {
        /// <summary>
        /// No member is zero, so a default value matches no name.
        /// </summary>
        Money = 2,
        VirtualMoney = 4,
        Lottery = 8,
        Other = 16,
        Facebook = 32,
        Twitter = 64,
        RandomItem = 128,
        Instagram = 256,

    }
}
