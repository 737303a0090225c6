/*
 * Supplies a pose provider that always reports no tracking data, with the pose set to the origin
 * and identity rotation.
 */
using UnityEngine.Experimental.XR.Interaction;
using UnityEngine;
using UnityEngine.SpatialTracking;

public class EmptyPoseProvider : BasePoseProvider
{
   public override PoseDataFlags GetPoseFromProvider(out Pose output)
   {
        output.position = Vector3.zero;
        output.rotation = Quaternion.identity;
        return PoseDataFlags.NoData;
   }
}
