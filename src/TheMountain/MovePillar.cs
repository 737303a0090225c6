/*
 * Starts the pillar movement and the enemy encounter when an object with the configured tag leaves
 * this trigger, playing the clip once.
 */
using UnityEngine;

namespace TheMountain
{
    public class MovePillar : MoveGeometry
    {
        [SerializeField] private string nameTag;
        private void OnTriggerExit(Collider other) 
        {
            if(other.CompareTag(nameTag) && !condition){
                source.PlayOneShot(clip);
                condition = true;
                StartEncounter();
            }
        }
    }
}
