/*
 * Colored light orb that can be carried. Awake picks a color and an emission color from lightType
 * and tags every child with the matching light tag, and Start applies these to the Light and the
 * skull's material. After the first pickup, its intensity fades on each unpaused frame and it
 * respawns if it falls below y = -10. LightItUp restores the intensity to 2.
 */
using UnityEngine;

namespace TheMountain
{
    public class LightScript : MonoBehaviour
    {
        private enum LightType { Red, Blue, Yellow };
        [SerializeField] private LightType lightType;
        [SerializeField] private GameObject skull;
        private Vector3 spawnPos;
        private bool firstHeld;
        private Light sphereLight;
        private Material sphereMat;

        private Color color;
        private Color emitColor;

        private void Awake() 
        {
            // The color is only set inside this loop, so with no children it stays at default
            // black.
            foreach (Transform child in transform)
            {
                switch (lightType)
                {
                    case LightType.Red:
                        color = new Color(1.5f, 0, 0);
                        emitColor = new Color(0.5f, 0, 0);
                        child.gameObject.tag = "Redlight";
                        break;
                    case LightType.Blue:
                        color = new Color(0f, 1.5f, 1.5f);
                        emitColor = new Color(0f, 0.5f, 0.5f);
                        child.gameObject.tag = "Bluelight";
                        break;
                    case LightType.Yellow:
                        color = new Color(1.5f, 1.5f, 0);
                        emitColor = new Color(0.5f, 0.5f, 0);
                        child.gameObject.tag = "Yellowlight";
                        break;
                }
            }
        }

        private void Start() 
        {
            firstHeld = false;
            sphereLight = GetComponent<Light>();
            sphereMat = skull.GetComponent<Renderer>().material;
            spawnPos = transform.position;
            sphereLight.color = color;
            sphereMat.SetColor("_Emission", emitColor);
        }

        private void Update() 
        {
            if(!firstHeld || GameManager.instance.paused){
                return;
            }
            if(transform.position.y < -10){
                transform.position = spawnPos;
            }
            // Intensity drops by 1/30 per second, so an intensity of 2 fades out after 60 seconds
            // of unpaused play.
            sphereLight.intensity -= (1.0f / 30) * Time.deltaTime;
        }

        public void PickedUp(){
            firstHeld = true;
        }

        public void LightItUp(){
            sphereLight.intensity = 2;
        }

    }
}
