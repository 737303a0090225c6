/*
 * Kills the player on entering this trigger by dealing 9999 damage.
 */
using UnityEngine;

namespace TheMountain
{
    //Script for drowning
    public class KillPlayer : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other) 
        {
            if(other.CompareTag("Player")){
                other.GetComponent<PlayerControl>().TakeDamage(9999);
            }
        }
    }
}
