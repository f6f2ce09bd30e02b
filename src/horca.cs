/*
 * Pickup that, when a Player-tagged collider touches it, sets that object's "Horca" animator bool,
 * triggers "horca" on the armaHud animator and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class horca : MonoBehaviour
{
    public GameObject armaHud;
    private Animator playerAnimator;
    private Animator armaHudAnimator;

    private void Awake()
    {   

        playerAnimator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        armaHud = GameObject.Find("armaHud");
        armaHudAnimator = armaHud.GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // The pitchfork goes to whoever touched it, pig or hen.
            playerAnimator = other.GetComponent<Animator>();
            playerAnimator.SetBool("Horca", true);
            // Destroy is deferred to the end of the frame, so the HUD trigger below still runs.
            Destroy(gameObject);
            
            armaHudAnimator.SetTrigger("horca");


        }
    }
}
