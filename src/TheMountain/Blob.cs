/*
 * Drives a ranged enemy built on Enemy. Once it has spawned and is alive, it faces the player each
 * frame and moves toward them while they are out of attack range. Within attack range it fires
 * projectiles from its mouth on a cooldown.
 */
using UnityEngine;
using UnityEngine.AI;

namespace TheMountain
{
    public class Blob : Enemy
    {
        // Stuff that the slimeys need
        [SerializeField]
        private GameObject projectile;
        [SerializeField]
        private Transform mouth;

        private Animator animator;


        protected override void Update()
        {
            if (!spawned || dead) return;
            base.Update();

            animator = GetComponentInChildren<Animator>();

            transform.LookAt(player.position);
            if (!playerInAttackRange) FindPlayer();
            // only attack while player is within range; encourages player to chase when slimey runs away
            if (playerInAttackRange) AttackPlayer();
            // This runs after FindPlayer, so when the player is in sight range the retreat point
            // is the last target passed to ChasePoint that frame.
            if (playerInSightRange) RunAway();
        }

        private void AttackPlayer()
        {
            if (!canDoDamage) return;

            canDoDamage = false;
            animator.SetTrigger("Shoot");
            // Further calls return early until canDoDamage is true again, which limits shots to
            // one per timeBetweenAttacks.
            Invoke("ResetAttack", timeBetweenAttacks);

            GameObject newProj = Instantiate(projectile, mouth.position, mouth.rotation);
            newProj.GetComponent<Rigidbody>().AddForce(mouth.forward * 32, ForceMode.Impulse);

        }

        private void FindPlayer()
        {
            target = player.position;
            ChasePoint();
        }

        private void RunAway()
        {
            Vector3 targetDirection = transform.position - player.position;
            // The target is mirrored through this enemy: a player 4 units east puts the target 4
            // units west.
            target = transform.position + targetDirection;
            ChasePoint();
        }


    }
}
