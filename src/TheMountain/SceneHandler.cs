/*
 * Scene and pause control, reached through a static instance set in Start. Pausing sets timeScale
 * to 0 and sets the shared paused flag. Every scene change or quit resumes the game first, and
 * GameManager's state is set after LoadScene requests the new scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TheMountain
{
    public class SceneHandler : MonoBehaviour
    {
        public static SceneHandler instance;
        private void Start() 
        {
            instance = this;
        }

        public void EnterGame(){
            ResumeGame();
            SceneManager.LoadScene(1);
            GameManager.instance.currentState = GameManager.GameStates.Calm;
        }

        public void PauseGame(){
            Time.timeScale = 0;
            GameManager.instance.paused = true;
        }

        public void ResumeGame(){
            Time.timeScale = 1;
            GameManager.instance.paused = false;
        }

        public void BackToMenu(){
            ResumeGame();
            SceneManager.LoadScene(0);
            GameManager.instance.currentState = GameManager.GameStates.MainMenu;
        }
        public void QuitGame(){
            Debug.Log("Quit game.");
            ResumeGame();
            Application.Quit();
        }
    }
}
