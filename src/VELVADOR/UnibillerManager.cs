using System;
using Unibill;
using Unibill.Impl;
using UnityEngine;

namespace VELVADOR {
	public class UnibillerManager : MonoBehaviour {
		
		public bool DEBUG = false;

		public delegate void PurchaseState(bool succes, string id);
		public event PurchaseState OnReceivePurchaseState;

		void Awake() {

			#if !UNITY_EDITOR
				object inventory = Resources.Load("unibillInventory.json");

				if (inventory == null) {
					if(DEBUG) {
						Debug.LogError("You must define your purchasable inventory within the inventory editor!");
					}

					gameObject.SetActive(false);
					return;
				}
			#endif
		}

		void Start() {
			

			#if !UNITY_EDITOR
				Unibiller.Initialise(null);
			#endif
		}

		void OnEnable() {
			//Register various callbacks
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			Unibiller.onPurchaseCancelled += onCancelled;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
		}

		void OnDisable() {
			//Unregister callbacks
			Unibiller.onBillerReady -= onBillerReady;
			Unibiller.onTransactionsRestored -= onTransactionsRestored;
			Unibiller.onPurchaseCancelled -= onCancelled;
			Unibiller.onPurchaseFailed -= onFailed;
			Unibiller.onPurchaseCompleteEvent -= onPurchased;
		}

		private void onBillerReady(UnibillState state) {

			if(DEBUG) {
				Debug.Log ("onBillerReady: " + state);
			}
		}

		private void onTransactionsRestored(bool succes) {

			if(DEBUG) {
				Debug.Log ("Transactions restored");
			}
		}

		private void onPurchased(PurchaseEvent e) {
			if(DEBUG) {
				Debug.Log(("Purchase OK: " + e.PurchasedItem.Id));
				Debug.Log(String.Format("{0} has now been purchaed {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
			}

			if(OnReceivePurchaseState != null)
				OnReceivePurchaseState (true, e.PurchasedItem.Id);
		}

		private void onCancelled(PurchasableItem item) {

			if(DEBUG) {
				Debug.Log ("Purchase cancelled: " + item.Id);
			}
			if(OnReceivePurchaseState != null)
				OnReceivePurchaseState (false, item.Id);
		}

		private void onFailed(PurchasableItem item) {

			if(DEBUG) {
				Debug.Log("Purchase failed: " + item.Id);
			}

			if(OnReceivePurchaseState != null)
				OnReceivePurchaseState (false, item.Id);
		}
	}
}
