using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.UI;

namespace TheMountain
{
    //The purpose of this code is to give smooth movements with the analog stick to the player when maneuvering
    public class PlayerControl : MonoBehaviour
    {
        [SerializeField] private float speed = 1;
        [SerializeField] private float gravity = -9.81f;
        [SerializeField] private float additionalHeight = 0.2f;
        [SerializeField] private float health;

        [SerializeField] private XRNode inputSource;
        [SerializeField] private LayerMask groundLayer; //Ground layer for collision detection
        [SerializeField] private AudioClip painClip;
        [SerializeField] private AudioClip deathClip;
        [SerializeField] private AudioSource voice;

        //Dashing Mechanic
        [SerializeField] private float dashCooldown;
        private float currentCooldown;
        [SerializeField] private float dashSpeed;
        [SerializeField] private float dashTime;
        //UI
        private GameObject playerUI1;
        private GameObject playerUI2;
        private GameObject deathText;
        private Text healthText; //Current health
        private Transform healthBar; //Health bar
        private Transform dashBar; //Dash bar

        private bool dead; //Has the player been dead
        private float fallingSpeed;
        private XRRig rig;
        private Vector2 inputAxis;
        private CharacterController character;

        private bool ui1pressed, ui1isPressed, ui2pressed, ui2isPressed; //If buttons are pressed for the UI (Basically to not press the "secondary" and "primary" buttons infinitely if held down)

        private Vector3 stickDirection; //Direction of the main joystick

        // Start is called before the first frame update
        void Start()
        {
            dead = false;
            character = GetComponent<CharacterController>();
            rig = GetComponent<XRRig>();
            playerUI1 = GameObject.Find("Player/Camera Offset/Left Hand Controller/Pause UI");
            playerUI2 = GameObject.Find("Player/Camera Offset/Left Hand Controller/Left UI");
            deathText = GameObject.Find("Player/Camera Offset/Left Hand Controller/Pause UI/Death Text");
            healthText = GameObject.Find("Player/Camera Offset/Left Hand Controller/Left UI/Health Bar/Health Text").GetComponent<Text>();
            healthBar = GameObject.Find("Player/Camera Offset/Left Hand Controller/Left UI/Health Bar/Red").transform;
            dashBar = GameObject.Find("Player/Camera Offset/Left Hand Controller/Left UI/Dash Bar/Blue").transform;
            currentCooldown = 0;
        }

        // Update is called once per frame
        void Update()
        {
            RefreshUI();
            if(dead){ return; }

            if(currentCooldown < dashCooldown){
                currentCooldown += Time.deltaTime;
            }else{
                currentCooldown = dashCooldown;
            }
            InputDevice device = InputDevices.GetDeviceAtXRNode(inputSource); 
            //Gets the data from the configured controller
            //This basically allows movement in VR with the stick and UI for pause and player camera
            device.TryGetFeatureValue(CommonUsages.primary2DAxis, out inputAxis);
            device.TryGetFeatureValue(CommonUsages.secondaryButton, out ui1pressed);
            device.TryGetFeatureValue(CommonUsages.primaryButton, out ui2pressed);
            Quaternion headYaw = Quaternion.Euler(0, rig.cameraGameObject.transform.eulerAngles.y, 0);
            stickDirection = headYaw * new Vector3(inputAxis.x, 0, inputAxis.y);
            //This if statement checks if the button is pressed to show the small UI
            //If it isn't active, it will show it, vice versa for hiding the UI
            if(ui2pressed && !ui2isPressed){
                if(!playerUI2.activeSelf){
                    playerUI2.SetActive(true);
                }else{
                    playerUI2.SetActive(false);
                }
                ui2isPressed = true;
            }else if(!ui2pressed){
                ui2isPressed = false;
            }

            if(GameManager.instance.currentState == GameManager.GameStates.MainMenu)
                return;

            //This if statement checks if the button is pressed to show PAUSE UI
            //If it isn't active, it will show it, vice versa for hiding the PAUSE UI
            if(ui1pressed && !ui1isPressed){
                if(!playerUI1.activeSelf){
                    playerUI1.SetActive(true);
                    SceneHandler.instance.PauseGame();
                }else{
                    playerUI1.SetActive(false);
                    SceneHandler.instance.ResumeGame();
                }
                ui1isPressed = true;
            }else if(!ui1pressed){
                ui1isPressed = false;
            }
        }

        private void FixedUpdate() 
        {
            if(dead){ return; }

            CapsuleFollowHeadset();
            if(GameManager.instance.paused){ return; }
            //Gets the forward direction
            Quaternion headYaw = Quaternion.Euler(0, rig.cameraGameObject.transform.eulerAngles.y, 0);
            Vector3 direction = headYaw * new Vector3(inputAxis.x, 0, inputAxis.y);

            character.Move(direction * Time.fixedDeltaTime * speed);
                //Gravity
            if(CheckIfGrounded()){
                fallingSpeed = 0;
            }else{
                fallingSpeed += gravity * Time.fixedDeltaTime;
            }
            character.Move(Vector3.up * fallingSpeed * Time.fixedDeltaTime);
        }

        private void CapsuleFollowHeadset()
        {
            character.height = rig.cameraInRigSpaceHeight + additionalHeight;
            Vector3 capsuleCenter = transform.InverseTransformPoint(rig.cameraGameObject.transform.position);
            character.center = new Vector3(capsuleCenter.x, character.height / 2 + character.skinWidth, capsuleCenter.z);
        }

        private bool CheckIfGrounded()
        {
            Vector3 rayStart = transform.TransformPoint(character.center);
            float rayLength = character.center.y + 0.01f;
            bool hasHit = Physics.SphereCast(rayStart, character.radius, Vector3.down, out RaycastHit hitInfo, rayLength, groundLayer);

            return hasHit;
        }

        private void RefreshUI(){
            float healthPercent = health / 100f;
            healthText.text = "HEALTH: " + Mathf.RoundToInt(health).ToString();
            healthBar.localScale = new Vector3(healthPercent, 1, 1);

            float dashPercent = currentCooldown / dashCooldown;
            dashBar.localScale = new Vector3(dashPercent, 1, 1);
        }

        public void TakeDamage(float dam){
            if(dead){ return; }
            health -= dam;
            if(health <= 0){
                health = 0;
                Die();
            }else{
                voice.PlayOneShot(painClip);
            }

            if(health > 100){
                health = 100;
            }
            return;
        }

        private void Die(){
            voice.PlayOneShot(deathClip);
            dead = true;
            GameManager.instance.currentState = GameManager.GameStates.Dead;
            GetComponent<CharacterController>().enabled = false;
            GetComponent<DeviceBasedSnapTurnProvider>().enabled = false;
            health = 0;
            playerUI1.SetActive(true);
            deathText.SetActive(true);
        }

        public void DashFunc(){
            if(currentCooldown >= dashCooldown && !dead){
                StartCoroutine(Dash());
                currentCooldown = 0;
            }
        }

        private IEnumerator Dash(){
            float startTime = Time.time; //Time in the game
            //Increases speed for a period of time in the stick direction
            while(Time.time < startTime + dashTime){
                character.Move(stickDirection * dashSpeed * Time.deltaTime);
                yield return null;
            }
        }
    }
}
