/*
 * Base class for triggers that spawn a group of enemies once. StartEncounter adds each enemy to
 * GameManager's enemyAmount and activates it. It then switches to the Fight state, refreshes the
 * adaptive music shortly after and destroys this object five seconds later. Subclasses decide when
 * to call it.
 */
using UnityEngine;

namespace TheMountain
{
    public class EnemyEncounter : MonoBehaviour
    {
        [SerializeField] protected AudioClip clip;
        protected AudioSource source;
        [SerializeField] protected Enemy[] enemyList;
        /// <summary>
        /// Guards StartEncounter so that repeated trigger contacts spawn the group only once.
        /// </summary>
        protected bool encountered;

        protected virtual void Awake() 
        {
            encountered = false;
            source = GetComponent<AudioSource>();
        }
        
        protected virtual void StartEncounter()
        {
            if(!encountered){
                encountered = true;
                foreach(Enemy enemy in enemyList){
                    GameManager.instance.enemyAmount++;
                    enemy.SpawnIn();
                }
                GameManager.instance.currentState = GameManager.GameStates.Fight;
                Invoke("AdjustMusic", 0.1f);
                Invoke("EndTrigger", 5f);
            }
        }

        protected virtual void EndTrigger(){
            Destroy(gameObject);
        }

        private void AdjustMusic(){
            AdaptiveAudioManager.instance.AdjustAudioLevel();
        }
    }
}
