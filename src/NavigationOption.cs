using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// A menu element the cursor can point at: a row, tab or page, with its index.
    /// </summary>
    public class NavigationOption : MonoBehaviour
    {
        public NavigationButtonType Type;
        public int ItemIndex;
    }
}
