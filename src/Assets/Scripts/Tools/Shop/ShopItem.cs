using UnityEngine;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// 商店物品（ShopItems 的子物体）
    /// </summary>
    public class ShopItem : MonoBehaviour, IShopItem
    {
        public string m_Name;

        /// <summary>
        /// Read-only view of m_Name, set in the inspector.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
        }
    }
}
