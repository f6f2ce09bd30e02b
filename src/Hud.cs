using UnityEngine;

public class Hud : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;

    void Start()
    {
        // Persists across scene loads, so the heart objects survive into later levels.
        DontDestroyOnLoad(gameObject); // Evita que el objeto se destruya al cargar una nueva escena
        player = GameObject.FindWithTag("Player"); // Busca el objeto del personaje con el tag "Player"
    }

    void Update()
    {
        // The HUD follows the player only in the scene named Nivel2.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Nivel2"){
        transform.position = player.transform.position; // Actualiza la posición del HUD con el movimiento del personaje
        }
    }
}
