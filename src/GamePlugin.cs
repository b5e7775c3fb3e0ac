/*
 * A serializable class with no fields and only an empty public constructor.
 */
using UnityEngine;
using System;

namespace BrireLor
{
    [Serializable]
    public class GamePlugin
    {
        public GamePlugin()
        {

        }
    }
}
