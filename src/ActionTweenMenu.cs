/*
 * Holds inspector references for a four-direction action menu around a central selector, each
 * direction with a text and an icon, plus fade and scale tuning values and an opening flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    public class ActionTweenMenu : MonoBehaviour
    {
        public Image SelectorIcon;
        public Text SelectorTextDisplay;

        public Text TopActionText;
        public Image TopActionIcon;

        public Text RightActionText;
        public Image RightActionIcon;

        public Text BottomActionText;
        public Image BottomActionIcon;

        public Text LeftActionText;
        public Image LeftActionIcon;

        /// <summary>
        /// All five tuning values default to 1.
        /// </summary>
        public float FadeStep = 1f;
        public float FadeMin = 1f;
        public float FadeCurrent = 1f;

        public float ScaleStep = 1f;
        public float ScaleMax = 1f;

        public bool IsOpening;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
