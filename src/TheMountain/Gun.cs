/*
 * Hitscan weapon: Fire shoots only when the gun is ready. Shoot casts bulletsPerTap rays with
 * random spread, damages any enemies hit and spawns a muzzle flash for each ray. It then blocks
 * firing until ResetShot runs after timeBetweenShooting. Update returns the gun to its starting
 * position if it falls below y = -10.
 */
using UnityEngine;

namespace TheMountain
{
    public class Gun : MonoBehaviour
    {
        [SerializeField] private int damage;
        [SerializeField] private float timeBetweenShooting, spread, range;
        [SerializeField] private int bulletsPerTap;
        private bool readyToShoot;

        [SerializeField] private Transform barrel;
        [SerializeField] private RaycastHit rayHit;
        [SerializeField] private LayerMask whatIsEnemy;

        [SerializeField] private AudioClip pickup, shot;
        private AudioSource source;
        
        private Animator animator;

        public GameObject muzzleFlash, bulletHoleGraphic;

        private Vector3 spawnPos;

        private void Awake()
        {
            spawnPos = transform.position;
            animator = GetComponent<Animator>();
            readyToShoot = true;
            source = GetComponent<AudioSource>();
        }

        private void Update() 
        {
            if(transform.position.y < -10){
                transform.position = spawnPos;
            }
        }

        //This will run if the player pulls the trigger
        public void Fire()
        {
            if(readyToShoot){
                Shoot();
            }
        }
        //Used if there are mutliple bullets fired per shot
        private void Shoot()
        {
            readyToShoot = false;
            for(int i = 0; i < bulletsPerTap; i++){
                // Aims at a point 1000 units ahead, shifts it by up to spread along the barrel's
                // up and right axes, then subtracts the barrel position to get a direction. A
                // larger spread gives a wider cone, and with spread 0 every ray goes straight
                // ahead.
                Vector3 direction = barrel.position + barrel.forward * 1000;
                direction += Random.Range(-spread, spread) * barrel.up;
                direction += Random.Range(-spread, spread) * barrel.right;
                direction -= barrel.position;
                direction.Normalize();
                // Only colliders on whatIsEnemy within range are hit, and damage also needs the
                // Enemy tag.
                if (Physics.Raycast(barrel.position, direction, out rayHit, range, whatIsEnemy)){
                    Debug.Log(rayHit.collider.name);
                    Debug.DrawLine(barrel.position, rayHit.point, Color.red, 10);
                    if(rayHit.collider.CompareTag("Enemy")){
                        rayHit.collider.GetComponent<Enemy>().TakeDamage(damage);
                    }
                }

                Instantiate(muzzleFlash, barrel.position, barrel.rotation);
            }
            animator.SetTrigger("Shoot");
            source.PlayOneShot(shot);
            // Invoke uses scaled time, so the cooldown stalls while the game is paused.
            Invoke("ResetShot", timeBetweenShooting);
        }

        private void ResetShot()
        {
            readyToShoot = true;
        }

        public void Pickup(){
            source.PlayOneShot(pickup);
        }
    }
}
