/*
 * Options panel whose UpdatePanel override currently does nothing.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
    public class OptionsPanel : BasePanel
    {
        public override void UpdatePanel()
        {
        }
    }
}
