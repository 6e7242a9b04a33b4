using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
    /// <summary>
    /// One in-app purchase entry of the store: its texts and buy button. It hands itself to the
    /// Store, which switches the button off while a purchase runs.
    /// </summary>
    public class IAPInformation : MonoBehaviour
    {
        public string ID;
        public Text TitleText;
        public Text DescriptionText;
        public Text PriceText;
        public Text NoAdsText;
        public Button BuyButton;

        /// <summary>
        /// Found in the scene when not assigned; a store that switched itself off is not found.
        /// </summary>
        public Store Store;

        public bool IsEnabled
        {
            get { return this.BuyButton.interactable; }
            set { this.BuyButton.interactable = value; }
        }

        private void Awake()
        {
            if (this.Store == null)
            {
                this.Store = FindObjectOfType<Store>();
            }

            if (this.Store != null)
            {
                this.Store.Subscribe(this);
            }
        }
    }
}
