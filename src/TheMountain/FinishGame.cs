using UnityEngine;
using UnityEngine.SceneManagement;

namespace TheMountain
{
    public class FinishGame : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if(other.CompareTag("Player")){
                SceneHandler.instance.Invoke("BackToMenu", 2); //Goes back to menu after a short delay of 2 seconds
            }
        }
    }
}
