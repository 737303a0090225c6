// Stand-in for Unity's XR input, XR Interaction Toolkit and legacy input helpers (not their code):
// devices that the start connects and feeds, grabbing, the rig and tracked poses.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SpatialTracking;

namespace UnityEngine.XR
{
    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand }

    [System.Flags]
    public enum InputDeviceCharacteristics
    {
        None = 0, HeadMounted = 1, Camera = 2, HeldInHand = 4, HandTracking = 8, EyeTracking = 16,
        TrackedDevice = 32, Controller = 64, TrackingReference = 128, Left = 256, Right = 512,
    }

    public struct InputFeatureUsage<T>
    {
        public InputFeatureUsage(string name) { this.name = name; }

        public string name { get; }
    }

    public static class CommonUsages
    {
        public static readonly InputFeatureUsage<Vector2> primary2DAxis = new InputFeatureUsage<Vector2>("Primary2DAxis");
        public static readonly InputFeatureUsage<bool> primaryButton = new InputFeatureUsage<bool>("PrimaryButton");
        public static readonly InputFeatureUsage<bool> secondaryButton = new InputFeatureUsage<bool>("SecondaryButton");
        public static readonly InputFeatureUsage<float> trigger = new InputFeatureUsage<float>("Trigger");
        public static readonly InputFeatureUsage<float> grip = new InputFeatureUsage<float>("Grip");
    }

    public struct InputDevice
    {
        readonly Dictionary<string, object> values;

        public InputDevice(XRNode node, InputDeviceCharacteristics characteristics)
        {
            this.node = node;
            this.characteristics = characteristics;
            values = new Dictionary<string, object>();
        }

        public XRNode node { get; }
        public InputDeviceCharacteristics characteristics { get; }
        public bool isValid => values != null && InputDevices.connected.Contains(this);

        // An unconnected device has no values.
        public bool TryGetFeatureValue<T>(InputFeatureUsage<T> usage, out T value)
        {
            value = default;
            if (!isValid || !values.TryGetValue(usage.name, out var v)) return false;
            value = (T)v;
            return true;
        }

        /// <summary>
        /// Unity's InputDevice has no method that sets a feature value.
        /// </summary>
        public void SetFeatureValue<T>(InputFeatureUsage<T> usage, T value) => values[usage.name] = value;
    }

    public static class InputDevices
    {
        public static readonly List<InputDevice> connected = new List<InputDevice>();

        public static InputDevice GetDeviceAtXRNode(XRNode node) => connected.FirstOrDefault(d => d.node == node);

        public static void GetDevicesWithCharacteristics(InputDeviceCharacteristics desiredCharacteristics, List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            inputDevices.AddRange(connected.Where(d => (d.characteristics & desiredCharacteristics) == desiredCharacteristics));
        }
    }
}

namespace UnityEngine.XR.Interaction.Toolkit
{
    public class XRBaseInteractor : MonoBehaviour
    {
        public XRGrabInteractable selectTarget { get; private set; }

        // What the interaction manager does on a grab: the item goes to the hand and is told.
        public void Select(XRGrabInteractable interactable)
        {
            Release();
            // The item jumps to the hand pose at once. In the toolkit, how it follows the hand
            // depends on the interactable's movement type.
            interactable.transform.position = transform.position;
            interactable.transform.rotation = transform.rotation;
            selectTarget = interactable;
            interactable.selectingInteractor = this;
            interactable.SelectEntered(this);
        }

        public void Release()
        {
            if (selectTarget == null) return;
            selectTarget.SelectExited(this);
            selectTarget.selectingInteractor = null;
            selectTarget = null;
        }
    }

    public class XRGrabInteractable : MonoBehaviour
    {
        public XRBaseInteractor selectingInteractor { get; internal set; }
        public List<Collider> colliders { get; } = new List<Collider>();

        private void Awake() => colliders.AddRange(gameObject.Hierarchy().SelectMany(o => o.components.OfType<Collider>()));

        internal void SelectEntered(XRBaseInteractor interactor) => OnSelectEntered(interactor);
        internal void SelectExited(XRBaseInteractor interactor) => OnSelectExited(interactor);
        protected virtual void OnSelectEntered(XRBaseInteractor interactor) { }
        protected virtual void OnSelectExited(XRBaseInteractor interactor) { }
    }

    public class XRRig : MonoBehaviour
    {
        public GameObject cameraGameObject;

        public float cameraInRigSpaceHeight => transform.InverseTransformPoint(cameraGameObject.transform.position).y;
    }

    /// <summary>
    /// The body is empty, so nothing turns, while the toolkit's provider snap turns the rig on
    /// thumbstick input.
    /// </summary>
    public class DeviceBasedSnapTurnProvider : MonoBehaviour { }
}

namespace UnityEngine.SpatialTracking
{
    [System.Flags]
    public enum PoseDataFlags { NoData = 0, Position = 1, Rotation = 2 }
}

namespace UnityEngine.Experimental.XR.Interaction
{
    public abstract class BasePoseProvider : MonoBehaviour
    {
        public virtual PoseDataFlags GetPoseFromProvider(out Pose output)
        {
            output = default;
            return PoseDataFlags.NoData;
        }

        // What a tracked pose driver does each frame with the provider's pose.
        internal override void Step(float deltaTime)
        {
            var flags = GetPoseFromProvider(out var pose);
            if ((flags & PoseDataFlags.Position) != 0) transform.localPosition = pose.position;
            if ((flags & PoseDataFlags.Rotation) != 0) transform.localRotation = pose.rotation;
        }
    }
}
