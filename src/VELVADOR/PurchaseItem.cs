namespace VELVADOR
{
    using UnityEngine;
    using UnityEngine.UI;
    using VELVADOR.NFS;

    /// <summary>
    /// Serialized store entry, filled in the Inspector; SetPrice takes a price string for the
    /// item's label.
    /// </summary>
    [System.Serializable]
    public class PurchaseItem
    {
        /// <summary>
        /// The store identifier.
        /// </summary>
        public string StoreID;

        /// <summary>
        /// The ID.
        /// </summary>
        public string ID;

        /// <summary>
        /// The name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The amount to add.
        /// </summary>
        public int AmountToAdd;

        /// <summary>
        /// The ad buyout.
        /// </summary>
        public bool AdBuyout;

        /// <summary>
        /// The price label.
        /// </summary>
        public Text PriceLabel;

        /// <summary>
        /// The price.
        /// </summary>
        private string price;

        public void SetPrice(string price)
        {
        }
    }
}
