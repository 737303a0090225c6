/*
 * Persistent singleton that holds shared game state: the pause flag, the current state, the live
 * enemy count and a fight adjustment value. On each frame outside MainMenu and Dead, the state
 * follows enemyAmount, which encounters raise and enemies lower when they die.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TheMountain
{
    public class GameManager : MonoBehaviour
    {
        public enum GameStates { MainMenu, Calm, Fight, Dead}
        public static GameManager instance;

        public bool paused;
        public GameStates currentState;
        public int fightAdjust;

        public int enemyAmount;

        public int currentArea;

        private Scene currentScene;

        private void Start() {
            currentArea = 0;
            enemyAmount = 0;
            paused = false;
            // The first instance survives scene loads, and any later copy destroys its GameObject.
            if(instance == null){
                DontDestroyOnLoad(this);
                instance = this;
            }else{
                Destroy(gameObject);
            }
            currentScene = SceneManager.GetActiveScene();
            if(currentScene.name == "TitleScreen"){
                currentState = GameStates.MainMenu;
            }else if(currentScene.name == "Mountain"){
                currentState = GameStates.Calm;
            }
        }

        private void Update() {
            if(currentState == GameStates.MainMenu || currentState == GameStates.Dead){ return; }
            // Example: with one enemy left the state is Fight and fightAdjust is 3, and at zero
            // enemies it drops to Calm and 0.
            if(enemyAmount > 0){
                currentState = GameStates.Fight;
            }else{
                currentState = GameStates.Calm;
            }
            if(currentState == GameStates.Fight){
                fightAdjust = 3;
            }else{
                fightAdjust = 0;
            }
        }

    }
}
