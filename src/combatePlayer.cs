/*
 * Handles the player's melee attack and incoming damage. Update counts down the cooldown, and on
 * Space Golpe damages Enemy- and Enemy2-tagged colliders inside a circle. Enemies call
 * recibirDaño, which flashes the sprite, updates five heart icons by health band and starts death
 * once health crosses zero. RestartGame hides the player and the Hud, then loads build index 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class combatePlayer : MonoBehaviour
{
    [SerializeField] private Transform controladorGolpe;
    [SerializeField] private float radioGolpe;
    [SerializeField] private float dañoGolpe;

    [SerializeField] private float tiempoEntreAtaques;
    /// <summary>
    /// The serialized starting value is the delay before the first swing is allowed.
    /// </summary>
    [SerializeField] private float tiempoSiguienteAtaque;
    [SerializeField] private float vida;
    private Animator animator;

    [SerializeField] private AudioClip golpeSound;
    [SerializeField] private AudioClip deathSound;

    private Material matWhite;
    private Material matDefault;
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private GameObject hud;
  
    private GameObject heart1;
    private GameObject heart2;
    private GameObject heart3;
    private GameObject heart4;
    private GameObject heart5;
    
    private Animator heart1animator;
    private Animator heart2animator;
    private Animator heart3animator;
    private Animator heart4animator;
    private Animator heart5animator;

     void Start()
        {
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        matWhite = Resources.Load("WhiteFlash", typeof(Material)) as Material;
        matDefault = sr.material;
        rb = GetComponent<Rigidbody2D>();
        }

    private void Update()
    {
        if (tiempoSiguienteAtaque > 0)
        {
            tiempoSiguienteAtaque -= Time.deltaTime;
        }
        // GetKeyDown fires once per press, so a press during the cooldown is dropped, not queued.
        if (Input.GetKeyDown(KeyCode.Space) && tiempoSiguienteAtaque <= 0)
        {
            Golpe();
            tiempoSiguienteAtaque = tiempoEntreAtaques;
        }
    }

    private void Golpe()
    {
        animator.SetTrigger("Golpe");
        Collider2D[] objetos = Physics2D.OverlapCircleAll(controladorGolpe.position, radioGolpe);
        foreach (Collider2D colisionador in objetos)
        {
            if (colisionador.CompareTag("Enemy"))
            {
                // Each matching collider gets its own TomarDaño call, so an enemy with two
                // colliders in range takes damage twice.
                colisionador.transform.GetComponent<EnemiesController>().TomarDaño(dañoGolpe);
            }

            if (colisionador.CompareTag("Enemy2"))
            {
                colisionador.transform.GetComponent<Enemy2Controller>().TomarDaño(dañoGolpe);
            }

        }
    
        // The swing sound plays whether or not anything was hit.
        AudioSource.PlayClipAtPoint(golpeSound, transform.position);
    }

    public void recibirDaño(float daño)
    {
        vida -= daño;
        sr.material = matWhite;
        // Hearts update before the death check, so the killing hit already empties heart 1.
        hearts();
        
        // Death runs on the hit that takes health to 0 or below; later hits only reset the flash.
        if (vida <= 0 && vida + daño > 0)
        {
            ResetMaterial();
            Muerte();
            

        }
        else if (vida < 0)
        {
            ResetMaterial();
        }
        // Invoke uses scaled time, so the 0.1 s revert waits while Time.timeScale is 0.
        Invoke("ResetMaterial", .1f);
 
    }

    private void hearts()
    {
        // The icons are found by name on every hit; GameObject.Find returns only active objects,
        // so all five must be active.
        heart1 = GameObject.Find("corazon1");
        heart2 = GameObject.Find("corazon2");
        heart3 = GameObject.Find("corazon3");
        heart4 = GameObject.Find("corazon4");
        heart5 = GameObject.Find("corazon5");

        heart1animator = heart1.GetComponent<Animator>();
        heart2animator = heart2.GetComponent<Animator>();
        heart3animator = heart3.GetComponent<Animator>();
        heart4animator = heart4.GetComponent<Animator>();
        heart5animator = heart5.GetComponent<Animator>();

        // Each band of 20 health removes half a heart, starting with heart 5: 180 health
        // half-empties heart 5 and 160 empties it.
        if (vida > 160 && vida <= 180)
        {
            // Only the band holding the new health fires a trigger. A single hit from 200 to 130
            // sets heart 4 to half and sends nothing to heart 5; health above 180 changes no icon.
            heart5animator.SetTrigger("heartHalf");
        }
        else if (vida > 140 && vida <= 160)
        {
            heart5animator.SetTrigger("heartEmpty");
        }
        else if (vida > 120 && vida <= 140)
        {
            heart4animator.SetTrigger("heartHalf");
        }
        else if (vida > 100 && vida <= 120)
        {
            heart4animator.SetTrigger("heartEmpty");
        }
        else if (vida > 80 && vida <= 100)
        {
            heart3animator.SetTrigger("heartHalf");
        }
        else if (vida > 60 && vida <= 80)
        {
            heart3animator.SetTrigger("heartEmpty");
        }
        else if (vida > 40 && vida <= 60)
        {
            heart2animator.SetTrigger("heartHalf");
        }
        else if (vida > 20 && vida <= 40)
        {
            heart2animator.SetTrigger("heartEmpty");
        }
        else if (vida > 0 && vida <= 20)
        {
            heart1animator.SetTrigger("heartHalf");
        }
        else if (vida <= 0)
        {
            heart1animator.SetTrigger("heartEmpty");
        }

    }

    private void ResetMaterial()
    {
        sr.material = matDefault;
       
    
    }

    private void Muerte()
    {
        
        // A static body no longer moves under physics, which holds the dying character in place.
        rb.bodyType = RigidbodyType2D.Static;
        animator.SetTrigger("Death");
        AudioSource.PlayClipAtPoint(deathSound, transform.position);
        
    }

    private void RestartGame()
    {
        gameObject.SetActive(false); // Desactiva el objeto
        // The Hud is looked up before it is deactivated; Find would not see it if it were already
        // inactive.
        hud = GameObject.Find("Hud");
        hud.SetActive(false); // Desactiva el objeto
        SceneManager.LoadScene(5);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(controladorGolpe.position, radioGolpe);
    
    }

}
