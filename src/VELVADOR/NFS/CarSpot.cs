/*
 * Makes sure a RaceGameDatabase is set, loading the asset named "RaceGameDatabase" from Resources
 * when none was assigned.
 */
using TorviMex.Racing;
using UnityEngine;

namespace VELVADOR.NFS
{
    public class CarSpot : MonoBehaviour
    {
        public RaceGameDatabase Database;

        void Awake()
        {
            if (Database == null)
                Database = Resources.Load("RaceGameDatabase") as RaceGameDatabase;
        }
    }
}
