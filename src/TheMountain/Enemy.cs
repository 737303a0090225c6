using UnityEngine;
using UnityEngine.AI;


namespace TheMountain
{
    public class Enemy : MonoBehaviour
    {
        //Layers
        [SerializeField] protected LayerMask whatIsGround; //Layer for identifying ground position
        [SerializeField] protected LayerMask whatIsPlayer; //Layer for identifying player position

        //Attributes
        [SerializeField] private int health; //Unit's health
        [SerializeField] protected int damage; //Unit's damage upon attack

        //Sounds
        [SerializeField] protected AudioClip spawnNoise;
        [SerializeField] protected AudioClip attackNoise; //Noises made when attacking
        [SerializeField] protected AudioClip painNoise;
        [SerializeField] protected AudioClip deathNoise;
        protected AudioSource source;

        //Patroling
        protected Vector3 walkPoint; // Position of a point to walk to
        protected bool walkPointSet; // If the walk point has been set
        [SerializeField] protected float walkPointRange; //How far the walk point can be

        //Attacking
        [SerializeField] protected float timeBetweenAttacks; //Time between attacks
        protected bool canDoDamage; //If the unit can do attack damage to the player

        //States
        [SerializeField] protected float sightRange; //Unit's sight range to see player
        [SerializeField] protected float attackRange; //Unit's range in which it will start an attack
        [SerializeField] protected bool playerInSightRange, playerInAttackRange; //Is the player within range

        protected bool spawned, dead; //Is the unit able to attack or walk, have they been killed

        protected NavMeshAgent agent; //Unit's nav mesh agent
        protected Transform player; //The player's position

        protected Vector3 target;

        protected virtual void Awake()
        {
            spawned = false;
            dead = false;
            canDoDamage = true;
            player = GameObject.FindGameObjectWithTag("Player").transform;
            source = GetComponent<AudioSource>();
            target = player.position;
            agent = GetComponent<NavMeshAgent>();
        }

        protected virtual void Update()
        {

            if (!spawned || dead){ return; } 
            //Look for player in sight and attack range
            playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
            playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        }

        protected virtual void ChasePoint()
        {

            agent.SetDestination(target);
        }

        protected virtual void ResetAttack()
        {
            canDoDamage = true;
        }

        public void SpawnIn()
        {
            gameObject.SetActive(true);
            spawned = true;
            source.PlayOneShot(spawnNoise);
        }

        public void TakeDamage(int dam)
        {
            if (dead) return;
            health -= dam;
            if (health <= 0)
            {
                Die();
            }
            else
            {
                source.PlayOneShot(painNoise);
            }
        }

        private void Die()
        {
            GameManager.instance.enemyAmount--;
            source.PlayOneShot(deathNoise);
            dead = true;
            Invoke("Byebye", 0.5f); //Give a little delay before calling this function to give sounds time to play
        }

        private void Byebye()
        {
            AdaptiveAudioManager.instance.AdjustAudioLevel();
            Destroy(gameObject);
        }


        private void OnDrawGizmosSelected() //Visualizes the attack/sight ranges
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, attackRange);

            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, sightRange);

        }

    }
}
