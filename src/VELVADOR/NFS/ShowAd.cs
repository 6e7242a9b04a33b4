/*
 * Unity component that holds monetization settings, an ad ID and flags; Awake, Start and
 * ShowAdMethod have empty bodies.
 */
using UnityEngine;
using TorviMex.Core;


namespace VELVADOR.NFS
{
    public class ShowAd : MonoBehaviour
    {
        MonetizationDatabase database;

        string adMobID;

        bool isEnabled = false;

        /// <summary>
        /// Public, so Unity shows it in the Inspector and saves its value with the scene.
        /// </summary>
        public bool AutoStartAd;

        void Awake()
        {
        }

        void Start ()
        {
        }
        public void ShowAdMethod()
        {
        }
    }
}
