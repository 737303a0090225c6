/*
 * Melee weapon whose damage equals its speed. Update measures the units moved per second since the
 * last frame, and hitting an Enemy-tagged collider deals that speed rounded to an int. It also
 * respawns if it falls below y = -10.
 */
using UnityEngine;

namespace TheMountain
{
    public class Mace : MonoBehaviour
    {
        [SerializeField] private AudioClip pickup;
        [SerializeField] private AudioClip damage;
        private Vector3 oldpos, newpos;
        private float velocity;
        private AudioSource source;
        private Vector3 spawnPos;

        private void Start() 
        {
            spawnPos = transform.position;
            source = GetComponent<AudioSource>();
            oldpos = transform.position;
        }

        private void Update() 
        {
            newpos = transform.position;
            // Example: moving 0.05 units in a 0.01 s frame gives a speed of 5, which deals 5
            // damage.
            velocity = (newpos - oldpos).magnitude / Time.deltaTime;
            oldpos = newpos;
            if(transform.position.y < -10){
                transform.position = spawnPos;
            }
        }

        private void OnTriggerEnter(Collider other) 
        {
            if(other.CompareTag("Enemy")){
                source.PlayOneShot(damage);
                other.GetComponent<Enemy>().TakeDamage(Mathf.RoundToInt(velocity));
            }
        }

        public void Pickup(){
            source.PlayOneShot(pickup);
        }

    }
}
