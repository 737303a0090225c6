/*
 * Drives a melee enemy built on Enemy. Once it has spawned and is alive, it turns gradually toward
 * its target. While canDoDamage is false it runs away from the player. Otherwise it hunts the
 * player, or, within attack range, dashes a short way forward at a higher speed. Damage is dealt
 * on trigger contact with the Player-tagged collider, and ResetAttack is then scheduled after the
 * cooldown.
 */
using UnityEngine;
using UnityEngine.AI;

namespace TheMountain
{
    public class Dog : Enemy
    {
        private bool leaping;
        private float huntSpeed;

        protected override void Awake()
        {
            base.Awake();
            leaping = false;
            // Stores the agent's starting speed so that StopLeap can restore it after a leap.
            huntSpeed = agent.speed;
        }

        protected override void Update()
        {
            if (!spawned || dead) return;
            base.Update();

            Quaternion targetRotation = Quaternion.LookRotation(target - transform.position);
            // Slerping by Time.deltaTime turns the enemy only part of the way each frame, so its
            // facing lags behind the target.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);

            // while unable to do damage, scatter and run away
            if (!canDoDamage)
            {
                // The early return skips ChasePoint below, so Scatter sets the destination itself.
                Scatter();
                return;
            }
           
            if (!playerInAttackRange) HuntPlayer();
            // attack only when player is close: generates tension and be in the fight (creates positive emotions)
            if (playerInAttackRange) Leap();

            ChasePoint();

        }

        private void HuntPlayer()
        {
            target = player.position;
        }

        protected override void ChasePoint()
        {
            base.ChasePoint();
        }

        private void Leap()
        {
            // While leaping, this stops the leap from restarting until StopLeap runs 1.5 seconds
            // later.
            if (leaping == true) return;
            leaping = true;
            agent.speed = 15;
            // The leap point is 3 units along the current facing and is approached at speed 15.
            Vector3 leapPos = transform.position + transform.forward * 3;
            target = leapPos;
            transform.LookAt(target);

            Invoke("StopLeap", 1.5f);
        }


        private void Scatter()
        {
            Vector3 targetDirection = transform.position - player.position;
            target = transform.position + targetDirection;
            ChasePoint();
        }

        private void AttackPlayer()
        {
            if (GameManager.instance.currentState == GameManager.GameStates.Dead) return;

            if (canDoDamage)
            {
                canDoDamage = false;
                source.PlayOneShot(attackNoise, 1f);
                player.GetComponent<PlayerControl>().TakeDamage(damage);
                Invoke("ResetAttack", timeBetweenAttacks);
            }
        }

        private void StopLeap()
        {
            leaping = false;
            agent.speed = huntSpeed;
        }

        /// <summary>
        /// This is called every physics step during contact, but canDoDamage limits hits to one per
        /// timeBetweenAttacks.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                AttackPlayer();
            }
        }

    }
}
