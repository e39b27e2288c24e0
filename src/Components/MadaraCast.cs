using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    /// <summary>
    /// What a skill has to say before it starts: which wall the foot meets.
    /// Held on the body.
    /// </summary>
    public class MadaraCast : MonoBehaviour
    {
        public Vector3 wallInto;

        /// <summary>
        /// Adds the component on first request, so any live body always gets one back.
        /// </summary>
        public static MadaraCast Get(GameObject body)
        {
            var cast = body.GetComponent<MadaraCast>();
            return cast ? cast : body.AddComponent<MadaraCast>();
        }
    }
}
