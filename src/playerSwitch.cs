using UnityEngine;

public class playerSwitch : MonoBehaviour
{
    public Movement playerController;
    public gallina player2Controller;
    public combatePlayer combateGallina;
    public bool player1Active;

    public GameObject cerdo;
    
    // Start is called before the first frame update
    void Start()
    {
        cerdo = GameObject.Find("Cerdo");
        // The serialized pig controller is replaced by the one on the object named Cerdo.
        playerController = cerdo.GetComponent<Movement>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            SwitchPlayer();
        }
    }

    public void SwitchPlayer() // codigo para que funcione el switch de personajes
    {
        // Enables exactly one movement script, and hen combat only while the hen is active.
        if (player1Active)
        {
            playerController.enabled = false;
            player2Controller.enabled = true;
            combateGallina.enabled = true;
            player1Active = false;
        }
        else
        {
            playerController.enabled = true;
            player2Controller.enabled = false;
            combateGallina.enabled = false;
            player1Active = true;
        }
    }
}
