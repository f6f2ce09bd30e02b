using UnityEngine;
using UnityEngine.UI;

public class horca : MonoBehaviour
{
    public GameObject armaHud;
    private Animator playerAnimator;
    private Animator armaHudAnimator;

    private void Awake()
    {   

        // The Player is resolved at Awake, so this animator belongs to whoever holds the tag then.
        playerAnimator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        armaHud = GameObject.Find("armaHud");
        armaHudAnimator = armaHud.GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerAnimator.SetBool("Horca", true);
            // Destroy takes effect at the end of the frame, so the HUD trigger below still runs.
            Destroy(gameObject);
            
            armaHudAnimator.SetTrigger("horca");


        }
    }
}
