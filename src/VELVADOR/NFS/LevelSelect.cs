using UnityEngine;
using VELVADOR.UI;

namespace VELVADOR.NFS
{
    /// <summary>
    /// The level list of one level group; MainMenu.EnableLevelSelect shows the one whose ID it
    /// gets.
    /// </summary>
    public class LevelSelect : MonoBehaviour
    {
        public int ID;

        /// <summary>
        /// Redraws the active level entries under this object. Inactive entries redraw by
        /// themselves when shown.
        /// </summary>
        public void UpdateInformationOfLevels()
        {
            foreach (ShowLevelInformation level in GetComponentsInChildren<ShowLevelInformation>())
            {
                // Switching the entry off and on runs its OnEnable, which reads the level again.
                level.enabled = false;
                level.enabled = true;
            }
        }
    }
}
