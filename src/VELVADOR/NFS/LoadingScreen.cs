using UnityEngine;

namespace VELVADOR.NFS
{
    /// <summary>
    /// Full-screen cover that stays hidden until Load shows it and loads a scene.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class LoadingScreen : MonoBehaviour
    {
        private void Awake()
        {
            SetState(false);
        }

        public void Load(string sceneName)
        {
            SetState(true);
            Application.LoadLevel(sceneName);
        }

        /// <summary>
        /// While shown the screen also catches every tap, so nothing behind it reacts.
        /// </summary>
        private void SetState(bool state)
        {
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = state ? 1f : 0f;
            canvasGroup.blocksRaycasts = state;
            canvasGroup.interactable = state;
        }
    }
}
