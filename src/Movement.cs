/*
 * Moves the pig from the Horizontal and Vertical axes each frame and feeds the same vector to the
 * animator. The step is skipped when the destination overlaps an obstacle-layer collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Movement : MonoBehaviour
{
    public Animator animator;
    public LayerMask obstacleLayer;
 
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {

        Vector3 directions = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        animator.SetFloat("Horizontal",directions.x);
        animator.SetFloat("Vertical",directions.y);
        animator.SetFloat("Magnitude",directions.magnitude);

        // Full axis input moves 4 units per second; a diagonal vector can reach magnitude of about
        // 1.41, so diagonal moves are faster.
        Vector3 newPosition = transform.position + directions * 4 * Time.deltaTime;

        // Comprobar colisión con obstáculos antes de mover al personaje
        if (!CheckObstacleCollision(newPosition))
        {
            transform.position = newPosition;
        }

    }

    private bool CheckObstacleCollision(Vector3 position)
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(position, 0.2f, obstacleLayer);

        foreach (Collider2D collider in colliders)    
        {
            // Skips this object's own collider in case it sits on the obstacle layer.
            if (collider != GetComponent<Collider2D>())
            {
                return true; // Hay colisión con un obstáculo
            }
        }
        return false; // No hay colisión con obstáculos
    }


}
