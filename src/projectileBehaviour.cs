using UnityEngine;

public class projectileBehaviour : MonoBehaviour
{
    [SerializeField] private float velocidad;
    [SerializeField] private float daño;

    void Update()
    {
        // Vuela hacia su derecha, con la rotación que le dio el enemigo al dispararlo.
        transform.position += transform.right * Time.deltaTime * velocidad;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<combatePlayer>().recibirDaño(daño);
            Destroy(gameObject);
        }
    }
}
