using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    /// <summary>
    /// The out-game menu: a list of rows, one selected, each running the event wired to it in the
    /// scene.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public InputManager InputManager;
        public GameObject MenuWrapper;

        /// <summary>
        /// One event a row, wired in the scene.
        /// </summary>
        public List<UnityEvent> Options;

        public int SelectedIndex;
        public int SubMenuSelectedIndex;
        public bool SaveLoadSubmenuOpen;
        public bool SettingsSubmenuOpen;

        public void SelectNextIndex()
        {
            this.SelectedIndex = (this.SelectedIndex + 1) % this.Options.Count;
        }

        public void SelectPreviousIndex()
        {
            this.SelectedIndex = (this.SelectedIndex + this.Options.Count - 1) % this.Options.Count;
        }

        public void ActivateSelectedOption()
        {
            this.Options[this.SelectedIndex].Invoke();
        }

        /// <summary>
        /// Hides the menu and hands the input to the world.
        /// </summary>
        public void CloseMenu()
        {
            this.MenuWrapper.SetActive(false);
            this.InputManager.CurrentState = InputState.World;
        }
    }
}
