/*
 * Each physics step, keeps this object at a fixed offset from the target's character body and
 * turns it to the VR camera's heading.
 */
using UnityEngine;

public class Pocket : MonoBehaviour
{
   public GameObject target;
   public Vector3 offset;

   public Camera VRCamera;
   

   void FixedUpdate(){
    // Right and forward are flattened onto the ground plane, so offset.x and offset.z stay
    // horizontal when the target tilts.
    transform.position=target.transform.TransformPoint(target.GetComponent<CharacterController>().center) + Vector3.up * offset.y + Vector3.ProjectOnPlane(target.transform.right, Vector3.up).normalized * offset.x + Vector3.ProjectOnPlane(target.transform.forward, Vector3.up).normalized * offset.z;
    transform.eulerAngles=new Vector3(0, VRCamera.transform.eulerAngles.y, 0);
   }

}
