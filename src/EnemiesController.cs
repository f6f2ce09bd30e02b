using UnityEngine;

public class EnemiesController : MonoBehaviour
{
    private Rigidbody2D rb;  //variable del game oject del enemigo 1

    private GameObject target; //variable del gameoject del personaje
    private float moveSpeed; //velocidad del enemigo
    private Vector3 directionToTarget; // guarda la posicion donde esta el cerdo(personaje)
    [SerializeField] float vida;
    public Animator animator;

    //Blanco
    private Material matWhite;
    private Material matDefault;
    private SpriteRenderer sr;

    // codigo para atacar
    [SerializeField] private Transform controladorGolpe;
    [SerializeField] private float radioGolpe;
    [SerializeField] private float dañoGolpe;

    [SerializeField] private float tiempoEntreAtaques;
    [SerializeField] private float tiempoSiguienteAtaque;

    //Sonidos
    private SoundManager soundManager ;
    
    // Start is called before the first frame update
    void Start()
    {   
        // The target is found by object name, not tag, so it keeps chasing the pig even after the
        // tags are switched.
        target = GameObject.Find("Cerdo");
        rb = GetComponent<Rigidbody2D>();
        // A speed chosen between 1 and 3 when spawned keeps each farmer moving differently.
        moveSpeed = Random.Range(1f, 3f); //velocidad con que se movera el enemigo1
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        matWhite = Resources.Load("WhiteFlash", typeof(Material)) as Material;
        matDefault = sr.material;

        soundManager = FindObjectOfType<SoundManager>();
    }

    // Update is called once per frame
    void Update()
    {
        MoveEnemy();
        if (tiempoSiguienteAtaque > 0)
        {
            tiempoSiguienteAtaque -= Time.deltaTime;
        }
        // Attacks whenever the cooldown expires, whether or not the player is within range.
        if (tiempoSiguienteAtaque <= 0)
        {
            Golpe();
            tiempoSiguienteAtaque = tiempoEntreAtaques;
        }
    }

    private void Golpe()
    {
        Collider2D[] objetos = Physics2D.OverlapCircleAll(controladorGolpe.position, radioGolpe);
        foreach (Collider2D colisionador in objetos)
        {
            if (colisionador.CompareTag("Player"))
            {
                // Damage reaches only objects that carry combatePlayer and are tagged Player.
                colisionador.transform.GetComponent<combatePlayer>().recibirDaño(dañoGolpe);

            }
        }

    }

    public void TomarDaño (float daño)
    {
        vida -= daño;
        
        sr.material = matWhite;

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
        Invoke("ResetMaterial", .1f);

    }

    private void ResetMaterial()
    {
        sr.material = matDefault;

    }

    private void Muerte()
    {
        animator.SetTrigger("Death");
        // Sound index 0 goes to this enemy type; Enemy2 uses 1.
        soundManager.SeleccionAudio(0,1f);


    }

    /// <summary>
    /// Deactivates rather than destroys the enemy.
    /// </summary>
    private void Dissapear()
    {

        gameObject.SetActive(false);
    }

     private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(controladorGolpe.position, radioGolpe);
    
    }


    // Metodo que implementa el funcionamiento del enemigo ( moverse hacia el cerdo/personaje)
    void MoveEnemy()
    {
       Vector3 direction = rb.velocity;

       animator.SetFloat("Horizontal",direction.x);
       animator.SetFloat("Vertical",direction.y);
       animator.SetFloat("Magnitude",direction.magnitude);

        if (target != null)
        {
            directionToTarget = (target.transform.position - transform.position).normalized;
            rb.velocity = new Vector2(directionToTarget.x * moveSpeed, directionToTarget.y * moveSpeed);
        }
        else
        {
             // With no target, the enemy stops rather than keeping its last velocity.
             rb.velocity = Vector3.zero;
        }
    }

    
}
