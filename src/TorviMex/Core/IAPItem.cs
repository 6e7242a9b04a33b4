using System;

namespace TorviMex.Core
{
	/// <summary>
	/// One in-app purchase. ID must match an item of the billing inventory; AmountToGive is the
	/// money paid when the purchase completes.
	/// </summary>
	[Serializable]
	public class IAPItem
	{
		public string ID;
		public string Name;
		public string Description;
		public float Price;
		public int AmountToGive;
	}
}
