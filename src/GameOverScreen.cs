/*
 * Button handlers: LoadGame loads build index 2 and MainMenu loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour
{
   public void LoadGame()
     {
        SceneManager.LoadScene(2);

    }

     public void MainMenu()
     {
        SceneManager.LoadScene(1);
    }
}
