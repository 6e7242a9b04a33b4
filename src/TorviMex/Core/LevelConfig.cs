using UnityEngine;

namespace TorviMex.Core
{
	/// <summary>
	/// Base of every level asset: the name menus and analytics show.
	/// </summary>
	public class LevelConfig : ScriptableObject
	{
		public string LevelName = string.Empty;
	}
}
