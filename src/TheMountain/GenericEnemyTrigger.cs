/*
 * Starts the inherited enemy encounter when the player enters this trigger.
 */
using UnityEngine;

namespace TheMountain
{
    public class GenericEnemyTrigger : EnemyEncounter //Inherits from EnemyEncounter
    {
        
        private void OnTriggerEnter(Collider other) 
        {
            if(other.CompareTag("Player")){
                StartEncounter();
            }
        }
    }
}
