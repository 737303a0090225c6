/*
 * Heals the player by calling PlayerControl.TakeDamage with a negative amount, which PlayerControl
 * caps at 100, then plays a sound at this spot and removes the pickup.
 */
using UnityEngine;

namespace TheMountain
{
    public class HealthPickup : MonoBehaviour
    {
        [SerializeField] private AudioClip healSound;

        private PlayerControl player;

        private void Start() 
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        }

        public void RestoreHealth(float heal){
            AudioSource.PlayClipAtPoint(healSound, transform.position);
            player.TakeDamage(-heal);
            GetComponent<UnityEngine.XR.Interaction.Toolkit.XRGrabInteractable>().colliders.Clear();
            Destroy(gameObject);
        }

    }
}
