/*
 * Repeats a section of the attached AudioSource's clip while it is playing.
 */
using UnityEngine;

public class MusicLooper : MonoBehaviour
{
    private AudioSource audioSource;


    public float loopStartTime = 0f; 
    public float loopEndTime = 0f;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (audioSource != null && audioSource.isPlaying)
        {
            // This is checked every frame, so with start 10 and end 30 playback keeps replaying
            // from 10 up to 30.
            if (audioSource.time > loopEndTime)
            {
                audioSource.time = loopStartTime;
            }
        }
    }
}
