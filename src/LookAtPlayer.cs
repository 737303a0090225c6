/*
 * Each frame, turns this object to face the object tagged MainCamera, which is looked up once in
 * Awake.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    [SerializeField]
    private Transform player;



    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }

    private void Update()
    {
        transform.LookAt(player.position);
    }
}
