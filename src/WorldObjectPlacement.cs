/*
 * Serializable data shapes for the plugin save format. A GameDataPlugin holds terrains, each
 * terrain holds loading cells by row and column, and each cell holds placements with an object's
 * key, name, type, quantity, position and rotation. WorldObjectUnloader builds a PluginTerrainData
 * from these and writes it with JsonUtility.
 */
namespace BrireLor
{
    [System.Serializable]
    public class WorldObjectPlacement
    {
        public string InstanceID;
        public int Quantity;
        public string Key;
        public string FriendlyName;
        public WorldObjectType Type;
        public float PositionX;
        public float PositionY;
        public float PositionZ;
        /// <summary>
        /// WorldObjectUnloader fills these with the x, y and z components of a world-rotation
        /// quaternion, not with Euler angles.
        /// </summary>
        public float RotationX;
        public float RotationY;
        public float RotationZ;
    }

    [System.Serializable]
    public class GamePluginList
    {
        public string[] MainPlugins;
        public string[] SidePlugins;
    }

    [System.Serializable]
    public class GameDataPlugin
    {
        public string Name;
        public PluginTerrainData[] Terrains;
    }

    [System.Serializable]
    public class PluginTerrainData
    {
        public string Key;
        public int RowNumber;
        public int ColNumber;
        public LoadingCellTerrainData[] LoadingCells;
    }

    [System.Serializable]
    public class LoadingCellTerrainData
    {
        public string Key;
        public int RowNumber;
        public int ColNumber;
        public WorldObjectPlacement[] WorldObjectPlacements;
    }
}
