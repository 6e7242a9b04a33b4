/*
 * Shows the player's current money from the race database in a text field, loading the database
 * from Resources when unassigned; call UpdateProfileInformation again to refresh it.
 */
using UnityEngine;
using UnityEngine.UI;
using TorviMex.Racing;

namespace VELVADOR.NFS
{
    public class ProfileInformation : MonoBehaviour
    {
        public RaceGameDatabase Database;
        public Text MoneyText;


        void Awake()
        {
            if (Database == null)
            {
                Database = Resources.Load("RaceGameDatabase") as RaceGameDatabase;
            }
            UpdateProfileInformation();
        }

        public void UpdateProfileInformation()
        {
            MoneyText.text = Database.GetCurrentMoney().ToString();
        }


    }
}
