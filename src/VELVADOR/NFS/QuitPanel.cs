/*
 * Quit panel whose UpdatePanel override currently does nothing.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
    public class QuitPanel : BasePanel
    {
        public override void UpdatePanel()
        {
        }


    }
}
