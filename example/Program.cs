// The start: plays the engine's remaining part. It builds in code what each scene the scripts name
// holds, with the values a designer would set in the Inspector, and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts the game at build index 1, then feeds it one console line at a time until the game quits
// or input runs out. Iniciar clears the engine, registers a builder for each scene index and runs
// one frame, and the scene is built at the end of that frame. Each builder wires its objects'
// fields by name through Set, the way the Inspector would. Comando turns a line into input for the
// next frame or into a run of frames, and it prints Estado after every wait.
Juego.Iniciar(1);
string linea;
// Application.quit is checked before each read, so a command that calls Quit stops the loop before
// another line is read. A null line means input has ended.
while (!Application.quit && (linea = Console.ReadLine()) != null)
    Juego.Comando(linea);

public static class Juego
{
    const int Obstaculos = 8; // capa del muro

    /// <summary>Empieza de nuevo en la escena de ese índice.</summary>
    public static void Iniciar(int escena)
    {
        Engine.Reset();
        // Index 3 is not registered. Loading it prints an error and leaves the current scene in
        // place.
        SceneManager.scenes[1] = ("MainMenu", Menu);
        SceneManager.scenes[2] = ("Nivel1", Nivel1);
        SceneManager.scenes[4] = ("Nivel2", Nivel2);
        SceneManager.scenes[5] = ("GameOver", () => Objeto("GameOver", 0, 0).AddComponent<GameOverScreen>());
        SceneManager.LoadScene(escena);
        // LoadScene only records the index, and this frame's end builds the scene. Its scripts get
        // Awake and Start on the next frame that runs.
        Engine.Frame();
    }

    /// <summary>wait SEGUNDOS | axis NOMBRE VALOR | key NOMBRE | button NOMBRE | send OBJETO METODO [NUMERO]</summary>
    public static void Comando(string linea)
    {
        // A blank line gives no parts, so p[0] throws IndexOutOfRangeException and the line is
        // reported as invalid.
        var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (p[0])
            {
                case "wait":
                    // Seconds become whole frames at 60 per second. "wait 1" runs 60 frames and
                    // "wait 0.01" rounds 0.6 up to 1. Zero or a negative value runs no frame but
                    // still prints the state.
                    for (var frames = Math.Round(float.Parse(p[1], CultureInfo.InvariantCulture) / Engine.Step); frames > 0; frames--)
                        Engine.Frame();
                    Console.WriteLine(Estado());
                    return;
                case "axis":
                    // An axis keeps its value until it is set again, unlike keys and buttons,
                    // which Frame clears after one frame.
                    Input.axes[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    return;
                case "key":
                    // Enum.Parse is case-sensitive, so an unknown key name throws
                    // ArgumentException and counts as invalid. The key stays down for the single
                    // frame run below.
                    Input.down.Add(Enum.Parse<KeyCode>(p[1]).ToString());
                    Engine.Frame();
                    return;
                case "button":
                    Input.down.Add(p[1]);
                    Engine.Frame();
                    return;
                case "send":
                    // Find sees only active objects, so a hidden or unknown name gives
                    // NullReferenceException. The optional fourth word arrives as a string and
                    // Call converts it to the parameter type, so "5" reaches an int parameter as
                    // 5. Text that does not parse throws FormatException, which is also caught
                    // here.
                    GameObject.Find(p[1]).SendMessage(p[2], p.ElementAtOrDefault(3));
                    Engine.Frame();
                    return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException or ArgumentException or NullReferenceException) { }
        // Reached by an unknown first word or by one of the filtered exceptions. Any other
        // exception still escapes the loop.
        Console.WriteLine($"comando no válido: {linea}");
    }

    /// <summary>Tiempo de juego, escena, el objeto que está vivo y cada objeto visible con su posición.</summary>
    public static string Estado()
    {
        // Prefabs, hidden objects and children of hidden parents are left out.
        var visibles = Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<SpriteRenderer>() != null)
            .Select(o => $"{o.name} {o.transform.position}");
        return FormattableString.Invariant($"[{Time.time:F2} s, {SceneManager.GetActiveScene().name}] vivo {ObjectThatIsAlive.Instance?.GetCurrentPosition()}; cámara {Camera.main?.transform.position}; {string.Join("; ", visibles)}");
    }

    static void Menu()
    {
        var menu = Objeto("Menu", 0, 0);
        menu.AddComponent<MainMenu>();
        var carga = menu.AddComponent<LevelLoad>();
        carga.loadingScreen = Objeto("PantallaCarga", 0, 0, menu);
        carga.slider = Objeto("Barra", 0, 0, carga.loadingScreen).AddComponent<Slider>();
        carga.progressText = Objeto("Porcentaje", 0, 0, carga.loadingScreen).AddComponent<Text>();
        carga.loadingScreen.SetActive(false);
    }

    static void Nivel1()
    {
        Camara("música nivel 1");
        var cerdo = Cuerpo("Cerdo", 0, 0, 0.5f);
        cerdo.tag = "Player";
        var movimiento = cerdo.AddComponent<Movement>();
        movimiento.animator = cerdo.GetComponent<Animator>();
        // Bit 8 gives 256, which matches the wall's layer. An overlap test with this mask finds
        // the wall and nothing on layer 0.
        movimiento.obstacleLayer = 1 << Obstaculos;
        // Combate gives the generic death clip first, and this Set replaces it for the pig only.
        Combate(cerdo).Set("deathSound", Clip("muerte cerdo"));
        cerdo.AddComponent<ObjectThatIsAlive>();
        // When Death is triggered, RestartGame reaches the pig's scripts one second later,
        // provided the pig is still active then.
        cerdo.GetComponent<Animator>().AddEvent("Death", "RestartGame", 1f);

        var muro = Objeto("Muro", 0, -3);
        muro.layer = Obstaculos;
        muro.AddComponent<SpriteRenderer>();
        // The wall has no Rigidbody2D and no trigger, so it never moves. Only a layer-masked
        // overlap test detects it.
        muro.AddComponent<CircleCollider2D>().radius = 1;

        var hud = Objeto("Hud", 0, 0);
        hud.AddComponent<Hud>();
        hud.AddComponent<SpriteRenderer>();
        foreach (var parte in new[] { "corazon1", "corazon2", "corazon3", "corazon4", "corazon5", "armaHud" })
            Objeto(parte, 0, 0, hud).AddComponent<Animator>();

        Sonidos();
        Granjero(10, -8);
        Tirador(-12, 0);

        var ave = Cuerpo("Gallina", 4, 0, 1.5f);
        // A trigger of radius 1.5 meets the pig's 0.5 once the two centres are less than 2 apart.
        ave.GetComponent<CircleCollider2D>().isTrigger = true;
        var caminar = ave.AddComponent<gallina>();
        caminar.animator = ave.GetComponent<Animator>();
        // Both hen scripts start disabled, so they get Awake but no Start or Update until
        // something enables them. playerSwitch holds references to both for that.
        caminar.enabled = false;
        var combate = Combate(ave);
        combate.enabled = false;
        Dialogo(ave.AddComponent<ChickenDialog>(), "marcaGallina", "cajaCerdo", "cajaGallina");

        var cambio = Objeto("Cambio", 0, 0).AddComponent<playerSwitch>();
        cambio.player1Active = true;
        cambio.player2Controller = caminar;
        cambio.combateGallina = combate;

        // With the pig's radius 0.5, these triggers touch it within 1 of (-4, 0) and within 1.5 of
        // (0, 6).
        Cuerpo("Horca", -4, 0, 0.5f, true).AddComponent<horca>();
        Cuerpo("Salida", 0, 6, 1f, true).AddComponent<levelControl>();
    }

    static void Nivel2()
    {
        Camara("música nivel 2");
        var boss = Cuerpo("Boss", 0, 8, 2f, true);
        boss.AddComponent<Boss>();
        Dialogo(boss.AddComponent<BossDialog>().Set("siguienteMusica", Clip("música jefe")), "marcaBoss", "cajaGranjero", "cajaCerdo");

        // Las apariciones quedan lejos: la primera oleada tarda en llegar hasta el cerdo.
        var oleadas = Objeto("GameSpawner", 0, 0).AddComponent<GameSpawner>();
        oleadas.spawnPoints = new[] { Objeto("Aparicion1", 150, 0), Objeto("Aparicion2", -150, 0), Objeto("Aparicion3", 0, -150) }
            .Select(o => o.transform).ToArray();
        // Each enemy is built live and then taken out by Engine.Prefab, so it neither wakes nor
        // acts until the spawner clones it.
        oleadas.enemiesPrefbs = new[] { Granjero(0, 0), Tirador(0, 0) };
        oleadas.enemies = new GameObject[0];
        foreach (var prefab in oleadas.enemiesPrefbs) Engine.Prefab(prefab);
        Sonidos();
    }

    static GameObject Objeto(string nombre, float x, float y, GameObject padre = null)
    {
        var go = new GameObject(nombre);
        // The parent is set before the position, so x and y are relative to the parent. With no
        // parent they are world coordinates.
        go.transform.SetParent(padre?.transform);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    // Un personaje o cosa visible, con su collider; los disparadores solo avisan al tocarlos.
    static GameObject Cuerpo(string nombre, float x, float y, float radio, bool disparador = false)
    {
        var go = Objeto(nombre, x, y);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        var collider = go.AddComponent<CircleCollider2D>();
        collider.radius = radio;
        collider.isTrigger = disparador;
        return go;
    }

    static AudioClip Clip(string nombre) => new AudioClip { name = nombre };

    static void Camara(string musica)
    {
        var camara = Objeto("Main Camera", 0, 0);
        camara.transform.position = new Vector3(0, 0, -10);
        // Camera.main looks up this tag. Without it, Estado shows no camera position.
        camara.tag = "MainCamera";
        camara.AddComponent<Camera>();
        camara.AddComponent<cameraFollow>();
        var audio = camara.AddComponent<AudioSource>();
        audio.clip = Clip(musica);
        audio.Play();
    }

    static void Sonidos()
    {
        var go = Objeto("SoundManager", 0, 0);
        go.AddComponent<AudioSource>();
        // The clip order decides what SeleccionAudio plays: index 0 is the farmer's death and
        // index 1 the shooter's.
        go.AddComponent<SoundManager>().Set("audios", new[] { Clip("muerte granjero"), Clip("muerte tirador") });
    }

    // 200 de vida: cada golpe de 10 baja los corazones por tramos y llega justo a 0.
    static combatePlayer Combate(GameObject go) =>
        go.AddComponent<combatePlayer>().Set("controladorGolpe", Objeto("controladorGolpe", 0, 0, go).transform)
            .Set("radioGolpe", 1.5f).Set("dañoGolpe", 50f).Set("tiempoEntreAtaques", 0.5f).Set("vida", 200f)
            .Set("golpeSound", Clip("golpe")).Set("deathSound", Clip("muerte"));

    static GameObject Granjero(float x, float y)
    {
        var go = Cuerpo("Granjero", x, y, 0.5f);
        go.tag = "Enemy";
        // Set looks fields up by exact name. A misspelt name makes GetField return null, and Set
        // then throws NullReferenceException while the scene is being built.
        go.AddComponent<EnemiesController>().Set("vida", 100f).Set("controladorGolpe", Objeto("controladorGolpe", 0, 0, go).transform)
            .Set("radioGolpe", 1f).Set("dañoGolpe", 10f).Set("tiempoEntreAtaques", 1f);
        go.GetComponent<Animator>().AddEvent("Death", "Dissapear", 0.5f);
        return go;
    }

    static GameObject Tirador(float x, float y)
    {
        var go = Cuerpo("Tirador", x, y, 0.5f);
        go.tag = "Enemy2";
        var tirador = go.AddComponent<Enemy2Controller>().Set("vida", 100f).Set("tiempoEntreAtaques", 2f);
        tirador.LaunchOffset = Objeto("LaunchOffset", 0.6f, 0, go).transform;
        var proyectil = Cuerpo("Proyectil", 0, 0, 0.2f, true);
        // The prefab reference is the projectile's script. Instantiate clones the whole object and
        // returns the clone's script.
        tirador.projectilePrefab = proyectil.AddComponent<projectileBehaviour>().Set("velocidad", 5f).Set("daño", 10f);
        // The projectile leaves the scene at once, so only its clones fly.
        Engine.Prefab(proyectil);
        go.GetComponent<Animator>().AddEvent("Death", "Dissapear", 0.5f);
        return go;
    }

    // La marca sobre quien habla y dos cajas de texto, una por personaje.
    static void Dialogo(MonoBehaviour dialogo, string marca, string caja0, string caja1)
    {
        var senal = Objeto(marca, 0, 1, dialogo.gameObject);
        senal.AddComponent<SpriteRenderer>();
        senal.SetActive(false);
        var cajas = new[] { Objeto(caja0, 0, -4), Objeto(caja1, 0, -4) };
        foreach (var caja in cajas) caja.SetActive(false);
        // The Texts are added in box order, so dialogueTexts[i] belongs to dialogueBoxes[i].
        dialogo.Set("dialogueMark", senal).Set("dialogueBoxes", cajas).Set("dialogueTexts", cajas.Select(c => c.AddComponent<Text>()).ToArray());
    }
}
