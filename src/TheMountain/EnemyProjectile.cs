/*
 * Projectile that damages the player on contact, then plays its hit sound and destroys itself two
 * seconds later.
 */
using UnityEngine;

namespace TheMountain
{
    public class EnemyProjectile : MonoBehaviour
    {
        [SerializeField] private int damage; //How much it will do to the player
        [SerializeField] private AudioClip noise;
        private AudioSource source;

        private void Awake() 
        {
            source = GetComponent<AudioSource>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.CompareTag("Player")){
                other.GetComponent<PlayerControl>().TakeDamage(damage);
            }
            // This runs for any collider, not just the player, and the delay lets the sound
            // finish.
            source.PlayOneShot(noise);
            Invoke("RemoveSelf", 2);
        }

        private void RemoveSelf(){
            Destroy(gameObject);
        }
    }
}
