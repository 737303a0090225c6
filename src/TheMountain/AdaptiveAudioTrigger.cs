/*
 * Defines a box region, drawn in the editor in a colour set by its level. When the Player-tagged
 * collider enters, the region stores its level as the game's current area and has the audio
 * manager change the mixer snapshot.
 */
using UnityEngine;

namespace TheMountain
{
    [RequireComponent(typeof(BoxCollider))]
    public class AdaptiveAudioTrigger : MonoBehaviour
    {
        public int triggerLevel;


        private void OnDrawGizmosSelected()
        {
            Gizmos.color = GetGizmoColor();
            // Drawing in local space makes the wire cube follow the object's position, rotation
            // and scale.
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, GetComponent<BoxCollider>().size);
        }
        private Color GetGizmoColor()
        {
            switch (triggerLevel)
            {
                case 1:
                    return Color.blue;
                case 2:
                    return Color.yellow;
                case 3:
                    return Color.red;
                default:
                    return Color.black;
            }
        }
        void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Player"))
            {
                // This must be set before the call below, because the snapshot index is read from
                // currentArea.
                GameManager.instance.currentArea = triggerLevel;
                AdaptiveAudioManager.instance.AdjustAudioLevel();
            }
        }
    }
}
