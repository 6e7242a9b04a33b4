using UnityEngine;

namespace TorviMex.Racing
{
	/// <summary>
	/// Turns car stats into the numbers and bar lengths the garage shows.
	/// </summary>
	public static class Convert
	{
		/// <summary>
		/// value / max, kept within 0..1.
		/// </summary>
		public static float ConvertBetweenZeroAndOne(float max, float value)
		{
			return Mathf.Clamp01(value / max);
		}

		public static float ReturnTorqueInSeconds(float value, float factor)
		{
			return Mathf.Abs(value * factor);
		}

		public static float ReturnNitroPowerInKMH(float value, float factor)
		{
			return Mathf.Abs(value * factor);
		}
	}
}
