using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// One cell of a terrain's grid; its children are the WorldObjects placed in it.
    /// </summary>
    public class LoadingCell : MonoBehaviour
    {
        public int RowNumber;
        public int ColumnNumber;
    }
}
