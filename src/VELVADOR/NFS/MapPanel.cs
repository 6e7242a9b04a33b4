/*
 * Map panel whose UpdatePanel override intentionally does nothing.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
    public class MapPanel : BasePanel
    {
        public override void UpdatePanel()
        {
            // Do nothing
        }
    }
}
