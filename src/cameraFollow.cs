using UnityEngine;

public class cameraFollow : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;

    private void Start()
    {
        player = GameObject.FindWithTag("Player"); // Busca el objeto del personaje con el tag "Player"
        // The offset is fixed once from the scene layout, so the camera keeps the same relative
        // position afterwards.
        offset = transform.position - player.transform.position; // Calcula el offset inicial de la cámara
    }

    /// <summary>
    /// LateUpdate runs after the player has moved this frame, which avoids a one-frame lag.
    /// </summary>
    private void LateUpdate()
    {
        transform.position = player.transform.position + offset; // Actualiza la posición de la cámara con el movimiento del personaje
    }
}
