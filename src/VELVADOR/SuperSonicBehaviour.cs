/*
 * Connects the Supersonic ad library to the game's money. Init stores the app key and reward
 * amounts, initialises the SDK and rewarded video for this device's identifier, and adds a
 * client-side callbacks flag to the offer-wall parameters. While the component is enabled, it
 * listens for credit events and adds the stored amount through Global.AddMoney. Awake loads
 * MonetizationDatabase from Resources and, when Automatic is set, initialises with its application
 * key.
 */
using TorviMex.Core;
using System.Collections.Generic;
using TorviMex.Racing;
using UnityEngine;

namespace VELVADOR
{
	public class SuperSonicBehaviour : MonoBehaviour
	{
		public bool Automatic;

		private MonetizationDatabase MonetizationDatabase;

		private TorviMex.Racing.RaceGameDatabase Database;

		private int creditsToGiveForOfferWall;
		private int creditsToGiveForFreeVideo;

		private Dictionary<string, object> additionalParameters = new Dictionary<string, object>();
		private string supersonicID = string.Empty;

		private void Awake()
		{
			if(MonetizationDatabase == null)
				MonetizationDatabase = (MonetizationDatabase) Resources.Load("MonetizationDatabase");

			// Automatic init uses zero rewards, so credits add nothing until SetRewardAmounts
			// supplies the amounts.
			if(Automatic)
				Init(MonetizationDatabase.GetSuperSonicApplicationKey(), 0, 0);
		}

		public void Init(string id, int offerWallReward, int videoReward)
		{
			supersonicID = id;
			creditsToGiveForOfferWall = offerWallReward;
			creditsToGiveForFreeVideo = videoReward;
			
			Supersonic.init();
			
			Supersonic.initRewardedVideo(supersonicID, SystemInfo.deviceUniqueIdentifier);

			// This guard lets Init run again without Dictionary.Add throwing on the existing key.
			if(!additionalParameters.ContainsKey("useClientSideCallbacks"))
				additionalParameters.Add("useClientSideCallbacks", "true");
		}

		void OnEnable()
		{
			// Adding the handlers here and removing them in OnDisable keeps the static SDK events
			// from calling a disabled or destroyed component.
			SupersonicEvents.onOWAdCreditedEvent += onOWAdCreditedEvent;
			SupersonicEvents.onRVAdCreditedEvent += onRVAdCreditedEvent;
		}

		void OnDisable()
		{
			SupersonicEvents.onOWAdCreditedEvent -= onOWAdCreditedEvent;
			SupersonicEvents.onRVAdCreditedEvent -= onRVAdCreditedEvent;
		}

		public void SetRewardAmounts(int offerWallReward, int videoReward)
		{
			Debug.Log("Set Rewards to: " + videoReward);
			creditsToGiveForOfferWall = offerWallReward;
			creditsToGiveForFreeVideo = videoReward;
		}

		public void onRVInitSuccess(string json)
		{
		}

		public void onRVInitFail(string val)
		{
		}

		public void onRVNoMoreOffers(string empty)
		{
		}

		public void onRVShowFail(string val)
		{
		}

		public void onRVWillOpen(string empty)
		{
		}

		public void SupersonicEvents_onRVDidCloseEvent(string empty)
		{
		}

		private void onRVAdCreditedEvent(int rewards)
		{
			Debug.Log("SuperSonicBehaviour - @onRVAdCreditedEvent");
			// The amount credited is the one stored by Init or SetRewardAmounts; the rewards count
			// passed by the SDK is not used.
			VELVADOR.NFS.Global.AddMoney(creditsToGiveForFreeVideo);
		}
		
		private void onOWAdCreditedEvent(Dictionary<string, object> credit)
		{
			Debug.Log("SuperSonicBehaviour - @onOWAdCreditedEvent");
			VELVADOR.NFS.Global.AddMoney(creditsToGiveForOfferWall);
		}

		public void ShowRewardedVideo()
		{
			Debug.Log("SuperSonicBehaviour - @ShowRewardedVideo");
			Debug.Log("ID: " + supersonicID + " creditsToGiveForFreeVideo: " + creditsToGiveForFreeVideo);
			Supersonic.showRewardedVideo();
		}

		public void ShowOfferWall()
		{
			Debug.Log("SuperSonicBehaviour - @ShowOfferWall");
			Debug.Log("ID: " + supersonicID + " creditsToGiveForOfferWall: " + creditsToGiveForOfferWall);
			// The offer wall receives the app key, the device identifier and the callback flag
			// that Init added.
			Supersonic.showOfferWall(supersonicID, SystemInfo.deviceUniqueIdentifier, additionalParameters);
		}
	}
}
