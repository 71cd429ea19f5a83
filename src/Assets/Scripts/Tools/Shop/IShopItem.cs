namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// 商店物品
    /// </summary>
    public interface IShopItem
    {
        /// <summary>
        /// Display name of an item.
        /// </summary>
        string Name { get; }
    }
}
