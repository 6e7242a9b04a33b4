/*
 * Shows one chosen variant of each car part group (neon, exhausts, spoilers, tires, rims) and
 * hides the rest. The builders run by the Set All Objects menu scan the part parents' children by
 * exact name and fill five-slot arrays. In Awake, race and garage cars apply the part indices
 * saved in PlayerPrefs, while opponents get random picks that are not saved. The public setters
 * toggle the objects and also write the index back, and every DisableList overload clamps the
 * index into range before it enables that one slot.
 */
using System.Collections.Generic;
using UnityEngine;
using TorviMex.Racing;

namespace VELVADOR.NFS {
	/// <summary>
	/// One neon option; SETNEONOBJECTS gives it four slots, and Disable switches every non-null
	/// piece in it together.
	/// </summary>
	[System.Serializable]
	public class NeonConfig {
		public GameObject[] NeonGO;
	}
	
	/// <summary>
	/// One tire option, filled like NeonConfig with up to four pieces that are switched on or off
	/// as a group.
	/// </summary>
	[System.Serializable]
	public class TireConfig {
		public GameObject[] TireGO;
	}

	[System.Serializable]
	public class RimsConfig {
		public GameObject[] RimsGO;
	}

	public class VisualUpgrade : MonoBehaviour {

		public static string NEON_INDEX_PREFIX = string.Empty; 
		public static string EXHAUSTS_INDEX_PREFIX = string.Empty;
		public static string SPOILERS_INDEX_PREFIX = string.Empty;
		public static string TIRES_INDEX_PREFIX = string.Empty;
		public static string RIMS_INDEX_PREFIX = string.Empty;
		public static string BODY_COLOR_INDEX_PREFIX = string.Empty;
		public static string RIMS_COLOR_INDEX_PREFIX = string.Empty;
		public static string SPOILERS_COLOR_INDEX_PREFIX = string.Empty;

		/// <summary>
		/// Each index lives in PlayerPrefs under a fixed key, so every VisualUpgrade instance reads
		/// and writes the same value, and 0 comes back until one is set.
		/// </summary>
		public int NeonIndex {
			get {
				return PlayerPrefs.GetInt("NeonIndex", 0);
			}
			set {
				PlayerPrefs.SetInt("NeonIndex", value);
			}
		}

		public int ExhaustsIndex {
			get {
				return PlayerPrefs.GetInt("ExhaustsIndex", 0);
			}
			set {
				PlayerPrefs.SetInt("ExhaustsIndex", value);
			}
		}
		
		public int SpoilersIndex {
			get {
				return PlayerPrefs.GetInt("SpoilersIndex", 0);
			}
			set {
				PlayerPrefs.SetInt("SpoilersIndex", value);
			}
		}
		
		public int TiresIndex {
			get {
				return PlayerPrefs.GetInt("TiresIndex", 0);
			}
			set {
				PlayerPrefs.SetInt("TiresIndex", value);
			}
		}
		
		public int RimsIndex {
			get {
				return PlayerPrefs.GetInt("RimsIndex", 0);
			}
			set {
				PlayerPrefs.SetInt("RimsIndex", value);
			}
		}
		
		public int BodyColorIndex {
			get {
				return PlayerPrefs.GetInt("BODY_COLOR_INDEX_PREFIX", 0);
			}
			set {
				PlayerPrefs.SetInt("BODY_COLOR_INDEX_PREFIX", value);
			}
		}
		
		public int SpoilersColorIndex {
			get {
				return PlayerPrefs.GetInt("RIMS_COLOR_INDEX_PREFIX", 0);
			}
			set {
				PlayerPrefs.SetInt("RIMS_COLOR_INDEX_PREFIX", value);
			}
		}
		
		public int RimsColorIndex {
			get {
				return PlayerPrefs.GetInt("SPOILERS_COLOR_INDEX_PREFIX", 0);
			}
			set {
				PlayerPrefs.SetInt("SPOILERS_COLOR_INDEX_PREFIX", value);
			}
		}
		
		/// <summary>
		/// These are read only in Awake: InRace or InGarage applies the saved indices, and
		/// IsOpponent then applies random picks, so a car with both flags ends up random.
		/// </summary>
		public bool InRace;
		public bool InGarage;
		public bool IsOpponent;
		/// <summary>
		/// A position in each array is the index the setters take; the builders below make each of
		/// these arrays five long.
		/// </summary>
		public NeonConfig[] Neon;
		public GameObject[] Exhausts;
		public GameObject[] Spoilers;
		public TireConfig[] Tires;
		public RimsConfig[] Rims;

		public GameObject Parent_Neon;
		public GameObject Parent_Exhaust;
		public GameObject Parent_Spoilers;
		public GameObject Parent_Wheels;

		private RaceGameDatabase Database;
		private CarConfig currentCar;
		
		void Awake() {
			// The asset must sit in a Resources folder under this name; otherwise Load gives null
			// and reading RaceInformation fails.
			Database = (RaceGameDatabase)Resources.Load ("RaceGameDatabase");
			currentCar = Database.RaceInformation.CurrentCarConfig;

			if(InRace || InGarage) {
				Load();
			}
			
			if(IsOpponent) {
				LoadRandom();
			}
		}
		
		/// <summary>
		/// Each setter writes its index straight back to PlayerPrefs, so loading saves the same
		/// values again.
		/// </summary>
		private void Load() {
			SetNeon(NeonIndex);
			SetExhausts(ExhaustsIndex);
			SetRims(RimsIndex);
			SetTires(TiresIndex);
			SetSpoilers(SpoilersIndex);
			SetCarColor(currentCar.CurrentColorIndex());
			SetRimsColor(0);
		}

		/// <summary>
		/// Random.Range with ints excludes the upper bound, so picks run from 0 to Length-1. An
		/// empty array yields 0, and DisableList then ignores it. The picks are not stored, so the
		/// player's saved choices stay.
		/// </summary>
		private void LoadRandom() {
			DisableList(Neon, UnityEngine.Random.Range(0, Neon.Length));
			DisableList(Exhausts, UnityEngine.Random.Range(0, Exhausts.Length));
			DisableList(Spoilers, UnityEngine.Random.Range(0, Spoilers.Length));
			DisableList(Tires, UnityEngine.Random.Range(0, Tires.Length));
			DisableList(Rims, UnityEngine.Random.Range(0, Rims.Length));
		}

		/// <summary>
		/// Clamps the index into 0..Length-1, then activates that slot and deactivates every other.
		/// Example: with five exhausts, index 7 becomes 4 and -2 becomes 0.
		/// </summary>
		private void DisableList(GameObject[] list, int index)
		{
			if(list == null || list.Length <= 0) return;
			
			if (index >= list.Length){
				index = list.Length-1;
			}		
			
			if (index < 0){
				index = 0;
			}
			
			for (int i = 0; i < list.Length; i++)
			{
				// A part missing from the parent leaves its slot null.
				if (list[i] == null) continue;
				if (i == index)
				{
					list[i].SetActive(true);
				}
				else
				{				
					list[i].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Same clamping and one-active rule as the GameObject overload, applied to whole neon
		/// groups through Disable; the tire and rim overloads follow it too.
		/// </summary>
		private void DisableList(NeonConfig[] list, int index)
		{
			if(list == null || list.Length <= 0) return;
			
			if (index >= list.Length){
				index = list.Length-1;
			}		
			
			if (index < 0){
				index = 0;
			}
			
			for (int i = 0; i < list.Length; i++)
			{
				if (i == index)
				{
					Disable(list[i].NeonGO,true);
				}
				else
				{				
					Disable(list[i].NeonGO,false);
				}
			}
		}
		
		private void DisableList(TireConfig[] list, int index)
		{
			if(list == null || list.Length <= 0) return;
			
			if (index >= list.Length){
				index = list.Length-1;
			}		
			
			if (index < 0){
				index = 0;
			}
			
			for (int i = 0; i < list.Length; i++)
			{
				if (i == index)
				{
					Disable(list[i].TireGO,true);
				}
				else
				{				
					Disable(list[i].TireGO,false);
				}
			}
		}
		
		private void DisableList(RimsConfig[] list, int index)
		{
			if(list == null || list.Length <= 0) return;
			
			if (index >= list.Length){
				index = list.Length-1;
			}		
			
			if (index < 0){
				index = 0;
			}
			
			for (int i = 0; i < list.Length; i++)
			{
				if (i == index)
				{
					Disable(list[i].RimsGO,true);
				}
				else
				{				
					Disable(list[i].RimsGO,false);
				}
			}
		}
		
		/// <summary>
		/// Sets every non-null piece of a group to onOff, so true shows the group.
		/// </summary>
		private void Disable(GameObject[] list, bool onOff)
		{
			if(list == null || list.Length <= 0) return;
			
			// A group with fewer pieces than slots keeps null in the rest.
			foreach(GameObject g in list) {
				if(g != null) g.SetActive(onOff);
			}
		}
		
		/// <summary>
		/// The raw index is saved, not the clamped one, so an out-of-range value is stored as given
		/// while the nearest valid slot is shown.
		/// </summary>
		public void SetNeon(int index)
		{
			
			DisableList(Neon, index);
			NeonIndex = index;
		}
		
		public void SetExhausts(int index)
		{
			DisableList(Exhausts, index);
			ExhaustsIndex = index;
		}
		
		public void SetSpoilers(int index)
		{
			DisableList(Spoilers, index);
			SpoilersIndex = index;
		}
		
		public void SetTires(int index)
		{
			DisableList(Tires, index);
			TiresIndex = index;
		}
		
		public void SetRims(int index)
		{
			DisableList(Rims, index);
			RimsIndex = index;
		}
		
		public void SetCarColor(int index)
		{					
		}
		
		public void SetRimsColor(int index)
		{
		}

		/// <summary>
		/// Rebuilds the part arrays from the hierarchy; SETTIRESOBJECTS fills Rims as well as
		/// Tires, so rims need no separate call. Awake does not call this, so play uses the
		/// serialized arrays.
		/// </summary>
		[ContextMenu("Set All Objects")]
		public void SetAllObjects() {
			SETNEONOBJECTS();
			SETEXHAUSTOBJECTS();
			SETSPOILERSOBJECTS();
			SETTIRESOBJECTS();
		}

		public void SETNEONOBJECTS() {

			if(Parent_Neon == null) {
				Debug.LogWarning("Parent_Neon is null, can't setup the neon!");
				return;
			}

			// Five colour rows of four slots each, in the order Yellow, White, Red, Green, Blue,
			// which is the index SetNeon takes.
			NeonConfig[] newNeon = new NeonConfig[5];
			// Passing true includes inactive children, so hidden neon pieces are still found; the
			// parent itself is in the list as well.
			Transform[] allChildren = Parent_Neon.GetComponentsInChildren<Transform>(true);
			GameObject[,] tmpGameObjects = new GameObject[5,4];
			
			// Per-colour fill counters: the nth object named Neon_Red lands in row 2, slot n-1, in
			// the order GetComponentsInChildren returns them. A colour may appear at most four
			// times, since a row has four slots.
			int i1 = 0, i2 = 0, i3 = 0, i4 = 0, i5 = 0;

			foreach(Transform child in allChildren)
			{				
				switch(child.name)
				{
				case "Neon_Yellow":
					tmpGameObjects[0, i1] = child.gameObject;
					i1++;
					break;
				case "Neon_White":
					tmpGameObjects[1, i2] = child.gameObject;
					i2++;					
					break;
				case "Neon_Red":
					tmpGameObjects[2, i3] = child.gameObject;
					i3++;
					break;
				case "Neon_Green":
					tmpGameObjects[3, i4] = child.gameObject;
					i4++;
					break;
				case "Neon_Blue":
					tmpGameObjects[4, i5] = child.gameObject;
					i5++;
					break;
				}
			}

			//Trim List
			for (int i = 0; i < newNeon.Length; i++)
			{
				// Copies each row of the 2D buffer into its own group; unmatched slots stay null,
				// which Disable skips.
				NeonConfig _newNeon = new NeonConfig();
				_newNeon.NeonGO = new GameObject[4];
				
				for (int x = 0; x < _newNeon.NeonGO.Length; x++)
				{
					_newNeon.NeonGO[x] = tmpGameObjects[i, x];
				}
				
				newNeon[i] = _newNeon;
			}
			
			Neon = newNeon;
		}

		public void SETEXHAUSTOBJECTS() {

			if(Parent_Exhaust == null) {
				Debug.LogWarning("Parent_Exhaust is null, can't setup the exhausts!");
				return;
			}

			// Each name maps to a fixed slot, Stock_Exhaust at 0 through Front_Exhaust at 4; if
			// two children share a name, the later one in the list wins.
			GameObject[] newExhausts = new GameObject[5];
			Transform[] allChildren = Parent_Exhaust.GetComponentsInChildren<Transform>(true);
			
			foreach(Transform child in allChildren)
			{				
				switch(child.name)
				{
				case "Stock_Exhaust":
					newExhausts[0] = child.gameObject;
					break;
				case "Tuner_Exhaust":
					newExhausts[1] = child.gameObject;
					break;
				case "Side_Exhaust":
					newExhausts[2] = child.gameObject;
					break;
				case "Race_Exhaust":
					newExhausts[3] = child.gameObject;
					break;
				case "Front_Exhaust":
					newExhausts[4] = child.gameObject;
					break;
				}
			}
			Exhausts = newExhausts;
		}

		public void SETSPOILERSOBJECTS() {

			if(Parent_Spoilers == null) {
				Debug.LogWarning("Parent_Spoilers is null, can't setup the spoilers!");
				return;
			}

			// Spoiler_1 through Spoiler_5 map to indices 0 to 4, and children with any other name
			// are ignored.
			GameObject[] newSpoilers = new GameObject[5];
			Transform[] allChildren = Parent_Spoilers.GetComponentsInChildren<Transform>(true);
			
			foreach(Transform child in allChildren)
			{				
				switch(child.name)
				{
				case "Spoiler_1":
					newSpoilers[0] = child.gameObject;
					break;
				case "Spoiler_2":
					newSpoilers[1] = child.gameObject;
					break;
				case "Spoiler_3":
					newSpoilers[2] = child.gameObject;
					break;
				case "Spoiler_4":
					newSpoilers[3] = child.gameObject;
					break;
				case "Spoiler_5":
					newSpoilers[4] = child.gameObject;
					break;
				}
			}
			Spoilers = newSpoilers;
		}

		public void SETTIRESOBJECTS() {

			if(Parent_Wheels == null) {
				Debug.LogWarning("Parent_Wheels is null, can't setup the wheels!");
				return;
			}
			
			TireConfig[] newTires = new TireConfig[5];
			RimsConfig[] newRims = new RimsConfig[5];
			
			// Tires and rims use separate buffers and counters, so Tire_n and RIM_n each fill row
			// n-1 on their own.
			GameObject[,] tmpTires = new GameObject[5,4];
			GameObject[,] tmpTiresRims = new GameObject[5,4];
			Transform[] allChildren = Parent_Wheels.GetComponentsInChildren<Transform>(true);
			
			int i1 = 0, i2 = 0, i3 = 0, i4 = 0, i5 = 0;
			int r1 = 0, r2 = 0, r3 = 0, r4 = 0, r5 = 0;
			
			foreach(Transform child in allChildren)
			{				
				switch(child.name)
				{
				case "Tire_1":
					tmpTires[0, i1] = child.gameObject;
					i1++;
					break;
				case "Tire_2":
					tmpTires[1, i2] = child.gameObject;
					i2++;					
					break;
				case "Tire_3":
					tmpTires[2, i3] = child.gameObject;
					i3++;
					break;
				case "Tire_4":
					tmpTires[3, i4] = child.gameObject;
					i4++;
					break;
				case "Tire_5":
					tmpTires[4, i5] = child.gameObject;
					i5++;
					break;
				case "RIM_1":
					// A RIM_n whose grandparent name contains Rims is left out and does not
					// advance the counter; other matches fill the row in list order, at most four.
					if(!child.parent.parent.name.Contains("Rims")) {
						tmpTiresRims[0, r1] = child.gameObject;
						r1++;
					}
					break;
				case "RIM_2":
					if(!child.parent.parent.name.Contains("Rims")) {
						tmpTiresRims[1, r2] = child.gameObject;
						r2++;
					}
					break;
				case "RIM_3":
					if(!child.parent.parent.name.Contains("Rims")) {
						tmpTiresRims[2, r3] = child.gameObject;
						r3++;
					}
					break;
				case "RIM_4":
					if(!child.parent.parent.name.Contains("Rims")) {
						tmpTiresRims[3, r4] = child.gameObject;
						r4++;
					}
					break;
				case "RIM_5":
					if(!child.parent.parent.name.Contains("Rims")) {
						tmpTiresRims[4, r5] = child.gameObject;
						r5++;
					}
					break;
				}
			}
			
			//Trim List
			for (int i = 0; i < newTires.Length; i++)
			{
				TireConfig newTire = new TireConfig();
				newTire.TireGO = new GameObject[4];
				
				for (int x = 0; x < newTire.TireGO.Length; x++)
				{
					newTire.TireGO[x] = tmpTires[i, x];
				}
				
				newTires[i] = newTire;
			}
			
			for (int i = 0; i < newRims.Length; i++)    
			{
				RimsConfig newRim = new RimsConfig();
				newRim.RimsGO = new GameObject[4];
				
				for (int x = 0; x < newRim.RimsGO.Length; x++)
				{
					newRim.RimsGO[x] = tmpTiresRims[i, x];
				}
				
				newRims[i] = newRim;
			}
			
			Rims = newRims;
			Tires = newTires;
		}
	}
}
