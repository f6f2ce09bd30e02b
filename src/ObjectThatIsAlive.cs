using UnityEngine;

public class ObjectThatIsAlive : MonoBehaviour
{
    public static ObjectThatIsAlive Instance { get; private set; }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject); // Evita que el objeto se destruya al cargar una nueva escena
        // The last instance to wake overwrites Instance; earlier ones are not removed.
        Instance = this;
      
    }

    public Vector3 GetCurrentPosition()
    {
        return transform.position; // Retorna la posición actual del objeto que está vivo
    }

    

}
