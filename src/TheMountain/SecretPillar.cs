/*
 * Starts MoveGeometry's movement once an object with the configured tag enters, playing the clip
 * and destroying itself after five seconds without spawning enemies. Its overrides only call the
 * base methods.
 */
using UnityEngine;

namespace TheMountain
{
    public class SecretPillar : MoveGeometry
    {
        [SerializeField] private string nameTag;
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Update()
        {
            base.Update();
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.CompareTag(nameTag) && !condition){
                source.PlayOneShot(clip);
                condition = true;
                Invoke("EndTrigger", 5);
            }
        }
    }
}
