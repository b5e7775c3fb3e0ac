using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Registry of the actors and world objects in the scene, looked up by instance ID.
    /// </summary>
    public class InstanceManager : MonoBehaviour
    {
        public string CurrentPlayerActorInstanceID;

        public List<GameObject> ActorInstances;
        public List<GameObject> WorldObjectInstances;
        public List<string> WorldObjectInstanceIDs;

        /// <summary>
        /// The live actor whose Stats.ActorInstanceID is id, or null.
        /// </summary>
        public GameObject GetActorInstanceByID(string id)
        {
            foreach (GameObject actor in this.ActorInstances)
            {
                if (actor != null && actor.GetComponent<StatisticsManager>().Stats.ActorInstanceID == id)
                    return actor;
            }
            return null;
        }

        /// <summary>
        /// The live object whose WorldObject.InstanceID is id, or null.
        /// </summary>
        public GameObject GetWorldObjectInstanceByID(string id)
        {
            foreach (GameObject worldObject in this.WorldObjectInstances)
            {
                if (worldObject != null && worldObject.GetComponent<WorldObject>().InstanceID == id)
                    return worldObject;
            }
            return null;
        }
    }
}
