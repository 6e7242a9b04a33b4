using UnityEngine;

namespace VELVADOR.NFS
{
    /// <summary>
    /// Marks the menu's loading panel; the menu only holds a reference to it.
    /// </summary>
    public class LoadingPanel : MonoBehaviour
    {
    }
}
