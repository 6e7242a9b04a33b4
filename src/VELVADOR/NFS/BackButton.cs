/*
 * Handles the back action for the main menu. A released Escape key, checked in LateUpdate, and the
 * public Pressed call both run the same routine, which reads the MainMenu on the same GameObject
 * and switches panels. Garage, options, store and quit panels all go back to the map. The handler
 * acts only while enabled, which follows the component's own enable state unless the IsEnabled
 * setter changes it in between.
 */
using UnityEngine;

namespace VELVADOR.NFS
{
    public class BackButton : MonoBehaviour
    {
        private MainMenu menu;
        private bool isEnabled;

        public bool IsEnabled { get { return this.isEnabled; } set { this.isEnabled = value; } }

        void Awake()
        {
            // Cached once; HandleBehaviour needs a MainMenu on this same GameObject.
            menu = this.GetComponent<MainMenu>();
        }

        void Start()
        {

        }

        void OnEnable()
        {
            isEnabled = true;
        }

        void OnDisable()
        {
            isEnabled = false;
        }

        void LateUpdate()
        {
            // GetKeyUp is true only on the frame the key is released, so holding Escape gives one
            // back step.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                HandleBehaviour();
            }
        }

        void HandleBehaviour()
        {
            if (!isEnabled)
                return;

            // Panel types without a case here are left unchanged.
            switch (menu.CurrentPanel)
            {
                case MainMenu.PanelType.MAP:
                    switch (menu.CurrentMapState)
                    { 
                        case MainMenu.MapState.None:
                            // From the bare map, back goes to the quit panel; while a track is being
                            // chosen it closes the level selects; during car choice it does
                            // nothing.
                            menu.SwitchPanel(MainMenu.QUITINDEX);
                            break;
                        case MainMenu.MapState.ChooseTrack:
                            menu.DisableAllLevelSelects();
                            break;
                        case MainMenu.MapState.ChooseCar:
                            break;
                    }
                    break;
                case MainMenu.PanelType.GARAGE:
                    menu.SwitchPanel(MainMenu.MAPINDEX);
                    break;
                case MainMenu.PanelType.OPTIONS:
                    menu.SwitchPanel(MainMenu.MAPINDEX);
                    break;
                case MainMenu.PanelType.STORE:
                    menu.SwitchPanel(MainMenu.MAPINDEX);
                    break;
                case MainMenu.PanelType.QUIT:
                    menu.SwitchPanel(MainMenu.MAPINDEX);
                    break;
            }
        }

        public void Pressed()
        {
            HandleBehaviour();
        }
    }
}
