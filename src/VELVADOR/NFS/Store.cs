/*
 * Connects the store screen to in-app purchases and rewarded ads. Awake loads both databases and
 * the sibling UnibillerManager, then reads the purchasable items, the ad key and the reward
 * amounts. Start passes these to superSonic.Init. BtnHandler starts a purchase and disables every
 * subscribed IAPInformation button until the manager's purchase-state event re-enables them. On
 * success, that event adds the matching item's amount as money and turns ads off.
 */
using UnityEngine;
using TorviMex.Core;
using System.Collections.Generic;

namespace VELVADOR.NFS
{
    public class Store : MonoBehaviour
    {
        private MonetizationDatabase database;
        private TorviMex.Racing.RaceGameDatabase gameDatabase;


        private UnibillerManager uniBillerManager;
        public SuperSonicBehaviour superSonic;
        public AnaliticsBehaviour analitics;


        /// <summary>
        /// Filled through Subscribe; SetInformation pairs entries with iapItems by position, so it
        /// needs at least as many entries as there are items.
        /// </summary>
        public List<IAPInformation> iapInformations = new List<IAPInformation>();

        /// <summary>
        /// False while a purchase is pending, which makes BtnHandler ignore presses.
        /// </summary>
        private bool isEnabled;

        private IAPItem[] iapItems;

		private string superSonicID;
		private int rewardForOfferwall;
		private int rewardForVideo;

        public bool IAPDisablesAds;

        public bool DEBUG;

        /// <summary>
        /// Without a MonetizationDatabase this returns early, so Start passes a null key and zero
        /// rewards to Init.
        /// </summary>
        void Awake()
        {
            database = Resources.Load("MonetizationDatabase") as MonetizationDatabase;
            gameDatabase = Resources.Load("RaceGameDatabase") as TorviMex.Racing.RaceGameDatabase;


            uniBillerManager = GetComponent<UnibillerManager>();

            if (database == null)
            {
                return;
            }
			
			// Items are fetched only if none are set yet.
			if(iapItems == null || iapItems.Length <= 0)
			{
            	iapItems = database.GetIAPItems();
			}			
			superSonicID = database.GetSuperSonicApplicationKey();
			rewardForOfferwall = database.GetAmountForOfferWall();
			rewardForVideo = database.GetAmountForWatchingVideo();
        }
		
		void Start(){            
			superSonic.Init(superSonicID, rewardForOfferwall, rewardForVideo);			
		}
		
        void OnEnable()
        {
            uniBillerManager.OnReceivePurchaseState += onReceivePurchaseState;
            isEnabled = true;
        }

        void OnDisable()
        {
            uniBillerManager.OnReceivePurchaseState -= onReceivePurchaseState;

            isEnabled = false;
        }

        /// <summary>
        /// Buttons are re-enabled whether or not the purchase succeeded. On success, every item
        /// whose ID matches logs analytics, adds its AmountToGive and disables ads.
        /// </summary>
        void onReceivePurchaseState(bool succes, string id)
        {
            if (DEBUG)
            {
                Debug.Log("STORE: Purchase with id: " + id + " is succes: " + succes);
            }

            isEnabled = true;
            SetAllButtons();

            if (succes)
            {
                for (int i = 0; i < iapItems.Length; i++)
                {
                    if (iapItems[i].ID == id)
                    {
                        analitics.PlayerSuccesFullyBuyed(id);
                        AddMoney(iapItems[i].AmountToGive);
                        DisableAd();
                    }
                }           
            }
        }

        void AddMoney(int amount)
        {
            Global.AddMoney(amount);
        }

        void AddGold(int amount)
        {
            Global.Gold += amount;
        }

        void SetAllButtons()
        {
            foreach (IAPInformation item in iapInformations)
            {
                item.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// ContextMenu makes this method runnable from the component's menu in the editor to fill
        /// the UI entries.
        /// </summary>
        [ContextMenu("Set Information")]
        void SetInformation()
        {

            if(gameDatabase == null)
            {
                database = Resources.Load("MonetizationDatabase") as MonetizationDatabase;
            }

            iapItems = database.GetIAPItems();

            // Entry i in iapInformations is filled from item i in iapItems.
            for (int i = 0; i < iapItems.Length; i++)
            {
                IAPInformation info = iapInformations[i];
                IAPItem item = iapItems[i];

	            info.DescriptionText.text = item.Description;
                info.TitleText.text = item.Name;
                info.ID = item.ID;
                info.PriceText.text = item.Price.ToString();

                // The no-ads label is shown only when IAPDisablesAds is set.
                info.NoAdsText.gameObject.SetActive(IAPDisablesAds); 
            }

        }

        public void Subscribe(IAPInformation info)
        {
            iapInformations.Add(info);
        }

        void AddMoneyInEditor(int i)
        {
        }

        /// <summary>
        /// The argument i is an index into iapItems. After starting the purchase, all buttons stay
        /// disabled until onReceivePurchaseState runs.
        /// </summary>
        public void BtnHandler(int i)
        {
            if (DEBUG)
            {
                AddMoneyInEditor(i);
            }
            if (!isEnabled)
            {
                return;
            }
            analitics.PlayerPressedButton("Store", "IAP " + iapItems[i].ID);
            Debug.Log("Try to Buy the iap with ID: " + iapItems[i].ID);
            Unibiller.initiatePurchase(iapItems[i].ID, "");
            isEnabled = false;
            SetAllButtons();
        }


        /// <summary>
        /// Sets AdsEnabled to false on the monetization database.
        /// </summary>
        public void DisableAd()
        {
            database.AdsEnabled = false;
        }

        /// <summary>
        /// Does nothing when superSonic is unassigned; otherwise the analytics event is sent after
        /// the video is requested.
        /// </summary>
        public void ShowVideo()
        {
            if (superSonic == null)
            {
                return;
            }
            superSonic.ShowRewardedVideo();
            analitics.PlayerPressedButton("Store", "ShowRewardedVideo");
        }

		public void ShowOfferWall()
		{
			if (superSonic == null)
            {
                return;
            }
            superSonic.ShowOfferWall();
		}
		
        /// <summary>
        /// GetIAPByID returns null for an unknown id, so these getters need an id that exists in
        /// iapItems.
        /// </summary>
        public string GetIAPName(string id)
        {
            return this.GetIAPByID(id).Name;
        }

        public string GetIAPDescription(string id)
        {
            return this.GetIAPByID(id).Description;
        }

        public int GetIAPAmount(string id)
        {
            return this.GetIAPByID(id).AmountToGive;
        }

        /// <summary>
        /// Scans all items and keeps the last match, returning null when there are no items or no
        /// ID matches.
        /// </summary>
        public IAPItem GetIAPByID(string id)
        {
            if (iapItems == null || iapItems.Length <= 0)
            {
                return null;
            }

            IAPItem item = null;

            for (int i = 0; i < iapItems.Length; i++)
            {
                if (iapItems[i].ID == id)
                {
                    item = iapItems[i];
                }
            }
            return item;
        }
        
    }
}
