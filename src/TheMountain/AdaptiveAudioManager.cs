using UnityEngine;

namespace TheMountain
{
    public class AdaptiveAudioManager : MonoBehaviour
    {
        public static AdaptiveAudioManager instance;
        public float transitionTime = 1;
        public int currentAdaptiveLevel;

        public UnityEngine.Audio.AudioMixerSnapshot[] snapshotLevels;

        private void Awake()
        {
            // The last instance to wake holds the static reference.
            instance = this;
        }

        // Follows the current level set by the trigger regions
        public void AdjustAudioLevel()
        {
            // Area 2 in a fight (fightAdjust 3) selects snapshot 5, so the array needs an entry for
            // every possible sum.
            snapshotLevels[GameManager.instance.currentArea + GameManager.instance.fightAdjust].TransitionTo(transitionTime);
        }
    }
}
