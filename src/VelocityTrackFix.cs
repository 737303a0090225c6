/*
 * When grabbed, the object becomes a child of the interactor holding it, and when released it
 * returns to the scene root. Both happen before the base grab handling runs.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

public class VelocityTrackFix : XRGrabInteractable
{
    protected override void OnSelectEntered(XRBaseInteractor interactor)
    {
        SetParentToXRRig();
        base.OnSelectEntered(interactor);
    }


    protected override void OnSelectExited(XRBaseInteractor interactor)
    {
        SetParentToWorld();
        base.OnSelectExited(interactor);
    }

    public void SetParentToXRRig()
    {
        transform.SetParent(selectingInteractor.transform);
    }

    public void SetParentToWorld()
    {
        transform.SetParent(null);
    }

}
