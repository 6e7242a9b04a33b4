using System;
using System.Collections.Generic;
using UnityEngine;

namespace TorviMex.Racing
{
	/// <summary>
	/// Makes the AI racers of a race from the opponent names, prefabs and colour textures in the
	/// data. DifficultyFactors holds one factor per OpponentDifficulty, in order.
	/// </summary>
	[Serializable]
	public class OpponentGenerator
	{
		public enum OpponentDifficulty
		{
			Easy,
			Normal,
			Hard
		}

		public class OpponentInformation
		{
			public string Name;
			public float DifficultyFactor;
			public Texture ColorTex;
			public GameObject Prefab;
		}

		public string[] Names = new string[0];
		public GameObject[] Prefabs = new GameObject[0];
		public Texture[] ColorTextures = new Texture[0];
		public float[] DifficultyFactors = new float[] { 1f, 1f, 1f };

		/// <summary>
		/// Builds amount opponents with distinct names as long as names last, and a random prefab
		/// and colour each. With randomDifficulty every opponent gets a random difficulty;
		/// otherwise all get the given one.
		/// </summary>
		public OpponentInformation[] GenerateListOfOpponents(int amount, bool randomDifficulty, OpponentDifficulty difficulty)
		{
			OpponentInformation[] opponents = new OpponentInformation[amount];
			List<string> names = new List<string>();

			for (int i = 0; i < amount; i++)
			{
				if (names.Count == 0)
					names.AddRange(Names);

				OpponentInformation info = new OpponentInformation();
				if (names.Count > 0)
				{
					int index = UnityEngine.Random.Range(0, names.Count);
					info.Name = names[index];
					names.RemoveAt(index);
				}
				if (Prefabs.Length > 0)
					info.Prefab = Prefabs[UnityEngine.Random.Range(0, Prefabs.Length)];
				if (ColorTextures.Length > 0)
					info.ColorTex = ColorTextures[UnityEngine.Random.Range(0, ColorTextures.Length)];

				OpponentDifficulty level = randomDifficulty ? (OpponentDifficulty)UnityEngine.Random.Range(0, DifficultyFactors.Length) : difficulty;
				info.DifficultyFactor = DifficultyFactors[(int)level];
				opponents[i] = info;
			}

			return opponents;
		}
	}
}
