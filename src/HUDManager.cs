using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    /// <summary>
    /// Heads-up display: writes the actor's health, stamina and magic to StatBarText and shows a
    /// group of elements for a while.
    /// </summary>
    public class HUDManager : MonoBehaviour
    {
        public float HealthDisplayValue;
        public float StaminaDisplayValue;
        public float MagicDisplayValue;

        /// <summary>
        /// One GameObject a HUDGroup, at the group's index.
        /// </summary>
        public GameObject[] UIGroups;
        public Text StatBarText;

        private Dictionary<HUDGroup, float> hideTimes = new Dictionary<HUDGroup, float>();

        /// <summary>
        /// Shows the group and hides it once the seconds have passed; a later call restarts the
        /// time.
        /// </summary>
        public void DisplayUIGroup(HUDGroup group, float seconds)
        {
            this.UIGroups[(int)group].SetActive(true);
            this.hideTimes[group] = Time.time + seconds;
        }

        void Update()
        {
            this.StatBarText.text = $"Health {this.HealthDisplayValue:0}  Stamina {this.StaminaDisplayValue:0}  Magic {this.MagicDisplayValue:0}";

            foreach (HUDGroup group in new List<HUDGroup>(this.hideTimes.Keys))
            {
                if (Time.time >= this.hideTimes[group])
                {
                    this.UIGroups[(int)group].SetActive(false);
                    this.hideTimes.Remove(group);
                }
            }
        }
    }
}
