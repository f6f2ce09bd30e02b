using UnityEngine;

public class Enemy2Controller : MonoBehaviour
{
    private Rigidbody2D rb;  //variable del game oject del enemigo 2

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
    public projectileBehaviour projectilePrefab;
    public Transform LaunchOffset;

    [SerializeField] private float tiempoEntreAtaques;
    [SerializeField] private float tiempoSiguienteAtaque;

    //Sonidos
    private SoundManager soundManager;
   
    // Start is called before the first frame update
    void Start()
    {   
        target = GameObject.Find("Cerdo");
        rb = GetComponent<Rigidbody2D>();
        moveSpeed = Random.Range(1f, 3f); //velocidad con que se movera el enemigo2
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
        // Fires on every cooldown expiry, whatever the distance to the pig.
        if (tiempoSiguienteAtaque <= 0)
        {
            fire();
            tiempoSiguienteAtaque = tiempoEntreAtaques;
        }
    }

    private void fire()
    {
        // The projectile takes this enemy's rotation; its movement is handled by
        // projectileBehaviour.
        Instantiate(projectilePrefab, LaunchOffset.position, transform.rotation);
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
        // Sound index 1 is this ranged enemy's death sound.
        soundManager.SeleccionAudio(1,1f);

    }

    private void Dissapear()
    {

        gameObject.SetActive(false);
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
             rb.velocity = Vector3.zero;
        }
    }

    
}
