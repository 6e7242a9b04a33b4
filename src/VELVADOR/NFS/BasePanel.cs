/*
 * Shows or hides the panel's own GameObject and records the result in IsEnabled; the object is
 * looked up once and cached. UpdatePanel is an empty hook that subclasses can override.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
    public class BasePanel : MonoBehaviour
    {
        private GameObject panel;

        /// <summary>
        /// Serialized but hidden, so the flag is saved with the scene without showing in the
        /// Inspector.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool isEnabled;

        #region Properties

        public bool IsEnabled { get { return this.isEnabled; } set { this.isEnabled = value; } }

        #endregion

        public void ShowPanel()
        {
            if (this.panel == null)
                panel = GetGameObject();

            panel.SetActive(true);

            this.isEnabled = true;
        }

        public void HidePanel()
        {
            if (this.panel == null)
                this.panel = GetGameObject();

            // The panel is this component's own GameObject, so hiding it also disables this
            // component and every other one on it.
            this.panel.SetActive(false);

            this.isEnabled = false;
        }

        private GameObject GetGameObject()
        {
            return this.gameObject;
        }

        public virtual void UpdatePanel()
        { 
        
        }
    }
}
