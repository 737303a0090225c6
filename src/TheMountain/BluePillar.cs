/*
 * Starts a pillar encounter once an object with the configured tag enters: plays the clip, sets
 * condition so MoveGeometry's movement begins, spawns the enemies and destroys itself after five
 * seconds.
 */
using UnityEngine;

namespace TheMountain
{
    public class BluePillar : MoveGeometry
    {
        [SerializeField] private string nameTag;
        private void OnTriggerEnter(Collider other) 
        {
            if(other.CompareTag(nameTag) && !condition){
                source.PlayOneShot(clip);
                condition = true;
                StartEncounter();
                Invoke("EndTrigger", 5f);
            }
        }

        /// <summary>
        /// Unlike the base method, this sets no Fight state and does not adjust the music.
        /// </summary>
        protected override void StartEncounter()
        {
            if(!encountered){
                encountered = true;
                foreach(Enemy enemy in enemyList){
                    GameManager.instance.enemyAmount++;
                    enemy.SpawnIn();
                }
                
            }
        }
    }
}
