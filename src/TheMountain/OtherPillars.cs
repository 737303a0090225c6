using UnityEngine;

namespace TheMountain
{
    //The pillars to the left and right of blue pillar after the first one sinks
    public class OtherPillars : MoveGeometry
    {
        [SerializeField] private string nameTag;
        private void OnTriggerEnter(Collider other) 
        {
            if(other.CompareTag(nameTag) && !condition){
                condition = true;
                source.PlayOneShot(clip);
                Invoke("EndTrigger", 5);
            }
        }
    }
}
