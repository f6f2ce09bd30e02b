/*
 * Plays scripted input into a small engine whose state and `Engine.log` are shared by every test,
 * then checks the log, scene index and object state. Each test starts with `Juego.Iniciar` and
 * then feeds `Jugar` commands in order. Axis values stay held until reset and "wait" advances
 * time. The scene numbers used are 1 menu, 2 Nivel1, 4 Nivel2 and 5 game over. That mapping
 * follows from the menu, exit and game-over tests.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Runs the commands strictly in order, so an axis set before a "wait" stays held for that
    /// whole wait.
    /// </summary>
    static void Jugar(params string[] comandos)
    {
        foreach (var comando in comandos) Juego.Comando(comando);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so null here means the object is either gone or
    /// inactive.
    /// </summary>
    static GameObject Obj(string nombre) => GameObject.Find(nombre);
    static int Escena => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// Reads the private instance field "vida" by reflection. A component without that float field
    /// makes this throw instead of returning a value.
    /// </summary>
    static float Vida(Component c) => (float)c.GetType().GetField("vida", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
    /// <summary>
    /// Counts spawned clones of either enemy type by their "appears" log lines. The hand-placed
    /// Granjero and Tirador are not clones, so they are not counted.
    /// </summary>
    static int Apariciones => Engine.log.Count(l => l.StartsWith("Granjero(Clone) appears") || l.StartsWith("Tirador(Clone) appears"));

    static void IrANivel2()
    {
        Juego.Iniciar(2);
        // Holding up for 1.2 s reaches the exit, as the Nivel2 test shows. The axis is released
        // afterwards so the pig stops in the new scene.
        Jugar("axis Vertical 1", "wait 1.2", "axis Vertical 0");
    }

    // Each dialogue line in the order it was shown, as "box: text".
    static void Dijeron(params string[] esperado)
    {
        // Requiring ": " keeps only spoken lines and drops entries such as "cajaCerdo hidden". The
        // count check makes any extra or missing line fail, and StartsWith lets each expectation
        // give just the opening words.
        var dichas = Engine.log.Where(l => l.StartsWith("caja") && l.Contains(": ")).ToArray();
        Assert.Equal(esperado.Length, dichas.Length);
        for (int i = 0; i < esperado.Length; i++) Assert.StartsWith(esperado[i], dichas[i]);
    }

    [Fact]
    public void MenuPlaysTheNextSceneAndQuits()
    {
        Juego.Iniciar(1);
        Jugar("send Menu PlayGame");
        Assert.Equal("Nivel1", SceneManager.GetActiveScene().name);
        // The game is restarted because PlayGame has already left the menu scene.
        Juego.Iniciar(1);
        Jugar("send Menu QuitGame");
        Assert.Contains("QUIT!", Engine.log);
        Assert.True(Application.quit);
    }

    [Fact]
    public void LoadingScreenHoldsTheSceneUntilNinetyPercent()
    {
        Juego.Iniciar(1);
        var barra = Obj("Menu").GetComponent<LevelLoad>().slider;
        // After 1.7 s the bar has logged 50% and scene 1 is still active. Only 0.2 s later, at
        // 90%, does the bar read full and scene 2 take over.
        Jugar("send Menu LoadLevel 2", "wait 1.7");
        Assert.Contains("PantallaCarga shown", Engine.log);
        Assert.Contains("Porcentaje: 50%", Engine.log);
        Assert.Equal(1, Escena);
        Jugar("wait 0.2");
        Assert.Contains("Porcentaje: 90%", Engine.log);
        Assert.Equal(1f, barra.value);
        Assert.Equal(2, Escena);
    }

    [Fact]
    public void PigWalksFourUnitsASecondAndTheWallRefusesTheWholeMove()
    {
        Juego.Iniciar(2);
        var cerdo = Obj("Cerdo").transform;
        // After a second of pushing down, y sits near -1.75 rather than -4, so a wall stopped the
        // pig partway.
        Jugar("axis Vertical -1", "wait 1");
        Assert.InRange(cerdo.position.y, -1.81f, -1.7f);
        Jugar("axis Horizontal 1", "wait 0.1");
        // The move is now diagonal into the wall. The position staying frozen for 0.5 s shows the
        // whole move is rejected, not just its blocked vertical part.
        var bloqueado = cerdo.position;
        Jugar("wait 0.5");
        Assert.Equal(bloqueado, cerdo.position);
        Jugar("axis Vertical 0", "wait 1");
        // With only the horizontal axis held for 1 s, x gains 4 units, checked to two decimals.
        Assert.Equal(bloqueado.x + 4, cerdo.position.x, 2);
    }

    [Fact]
    public void CameraKeepsItsFirstOffsetFromThePlayer()
    {
        Juego.Iniciar(2);
        // The offset is taken before any movement, and the camera must match it exactly
        // afterwards.
        var offset = Camera.main.transform.position - Obj("Cerdo").transform.position;
        Jugar("axis Horizontal 1", "axis Vertical 1", "wait 0.5");
        Assert.Equal(Obj("Cerdo").transform.position + offset, Camera.main.transform.position);
    }

    [Fact]
    public void HudSurvivesIntoNivel2AndFollowsThePlayerThereOnly()
    {
        Juego.Iniciar(2);
        var hud = Obj("Hud").transform;
        Jugar("axis Horizontal 1", "wait 0.3");
        // In Nivel1 the HUD stays at the origin while the pig moves.
        Assert.Equal(Vector3.zero, hud.position);
        Jugar("axis Horizontal 0", "axis Vertical 1", "wait 1.5", "axis Horizontal 1", "wait 0.5");
        Assert.Equal(4, Escena);
        // The same transform instance must survive the scene change, not a fresh copy.
        Assert.Same(hud, Obj("Hud").transform);
        Assert.NotNull(Obj("corazon5"));
        Assert.Equal(Obj("Cerdo").transform.position, hud.position);
    }

    [Fact]
    public void PigHitsEveryEnemyInItsCircleOncePerCooldown()
    {
        Juego.Iniciar(2);
        var granjero = Obj("Granjero").GetComponent<EnemiesController>();
        var tirador = Obj("Tirador").GetComponent<Enemy2Controller>();
        granjero.transform.position = new Vector3(1, 0);
        tirador.transform.position = new Vector3(-1, 0);
        // Both presses come with no time between them, so the second falls inside the cooldown.
        // Only one Golpe is logged, yet both enemies, one unit away on either side, are hit once.
        Jugar("key Space", "key Space");
        Assert.Single(Engine.log, "Cerdo animation Golpe");
        Assert.Contains("sound golpe at (0.00, 0.00, 0.00)", Engine.log);
        Assert.Contains("Granjero material WhiteFlash", Engine.log);
        Assert.Equal(50f, Vida(granjero));
        Assert.Equal(50f, Vida(tirador));
    }

    [Fact]
    public void BlowsEmptyTheHeartsAndDeathLeadsToGameOver()
    {
        Juego.Iniciar(2);
        var cerdo = Obj("Cerdo");
        // Placing the farmer on the pig and waiting 25 s lets its repeated strikes run the hearts
        // down from corazon5 to corazon1 and end in death.
        Obj("Granjero").transform.position = Vector3.zero;
        Jugar("wait 25");
        Assert.Contains("Cerdo material WhiteFlash", Engine.log);
        Assert.Contains("corazon5 animation heartHalf", Engine.log);
        Assert.Contains("corazon1 animation heartEmpty", Engine.log);
        Assert.Contains("Cerdo animation Death", Engine.log);
        Assert.Contains(Engine.log, l => l.StartsWith("sound muerte cerdo"));
        Assert.Equal(RigidbodyType2D.Static, cerdo.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(cerdo.activeInHierarchy);
        Assert.Contains("Hud hidden", Engine.log);
        Assert.Equal(5, Escena);
    }

    [Fact]
    public void FarmerChasesStrikesOnItsCooldownAndDiesWithSoundZero()
    {
        Juego.Iniciar(2);
        var granjero = Obj("Granjero");
        var cerdo = Obj("Cerdo").GetComponent<combatePlayer>();
        Obj("Tirador").SetActive(false);
        // The pig starts at the origin, so the distance to the origin measures how far the farmer
        // still has to chase.
        var lejos = Vector3.Distance(granjero.transform.position, Vector3.zero);
        Jugar("wait 1");
        Assert.True(Vector3.Distance(granjero.transform.position, Vector3.zero) < lejos - 0.9f);
        granjero.transform.position = Vector3.zero;
        Jugar("wait 1.1");
        // With the farmer on top of the pig, 1.1 s allows a single strike, leaving pig health
        // between 180 and 190.
        Assert.InRange(Vida(cerdo), 180f, 190f);
        // The 0.6 s gap outlasts the attack cooldown, so both presses land and the farmer dies.
        Jugar("key Space", "wait 0.6", "key Space");
        Assert.Contains("Granjero animation Death", Engine.log);
        Assert.Contains("SoundManager plays muerte granjero at volume 1", Engine.log);
        Jugar("wait 0.6");
        Assert.False(granjero.activeInHierarchy);
    }

    [Fact]
    public void ShooterFiresFromLaunchOffsetAndItsProjectileHurtsThePlayer()
    {
        Juego.Iniciar(2);
        var cerdo = Obj("Cerdo").GetComponent<combatePlayer>();
        Obj("Granjero").SetActive(false);
        // With the farmer disabled, only the shooter acts in these 2.5 s. Its projectile spawns at
        // the launch offset, hits the pig for 10 and is destroyed.
        Jugar("wait 2.5");
        Assert.Contains("Proyectil(Clone) appears at (-11.40, 0.00, 0.00)", Engine.log);
        Assert.Contains("Proyectil(Clone) destroyed", Engine.log);
        Assert.Equal(190f, Vida(cerdo));
        Obj("Tirador").GetComponent<Enemy2Controller>().TomarDaño(100);
        Assert.Contains("SoundManager plays muerte tirador at volume 1", Engine.log);
        Jugar("wait 0.6");
        // Null only shows that the shooter is no longer active, since Find skips inactive objects.
        Assert.Null(Obj("Tirador"));
    }

    [Fact]
    public void TenEnemiesOneEveryFourSecondsThenTheBoss()
    {
        IrANivel2();
        Assert.Null(Obj("Boss"));
        // Nine spawns have appeared by 35 s and the boss is still absent. The tenth spawn and the
        // boss both appear within the next 6 s.
        Jugar("wait 35");
        Assert.Equal(9, Apariciones);
        Assert.Null(Obj("Boss"));
        Jugar("wait 6");
        Assert.Equal(10, Apariciones);
        Assert.NotNull(Obj("Boss"));
    }

    [Fact]
    public void BossTalksFourLinesFarmerFirstWhilePausedThenChangesTheMusic()
    {
        IrANivel2();
        // Walking up 0.5 s after the boss appears brings the pig within talking range, which shows
        // the marker.
        Jugar("wait 41", "axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.Contains("marcaBoss shown", Engine.log);
        // Four presses show four lines while time is frozen at 0. The fifth press below closes the
        // talk, restores time and switches the camera music.
        Jugar("button Fire1", "button Fire1", "button Fire1", "button Fire1");
        Assert.Equal(0f, Time.timeScale);
        Dijeron("cajaGranjero: ¿Qué haces", "cajaCerdo: ¡Inténtalo", "cajaGranjero: ¿Revolución?", "cajaCerdo: ¡Cómo te atreves");
        Jugar("button Fire1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("cajaCerdo hidden", Engine.log.TakeLast(4));
        Assert.Equal("música jefe", Camera.main.GetComponent<AudioSource>().clip.name);
        Assert.Contains("Main Camera plays música jefe", Engine.log);
    }

    [Fact]
    public void HenTalksSevenLinesPigFirstOnlyInRange()
    {
        Juego.Iniciar(2);
        // Pressed out of range, Fire1 must show no dialogue line at all.
        Jugar("button Fire1");
        Dijeron();
        Jugar("axis Horizontal 1", "wait 0.6", "axis Horizontal 0");
        Assert.Contains("marcaGallina shown", Engine.log);
        // Seven presses show seven lines, pig first. The eighth press closes the dialogue and
        // leaves "cajaCerdo hidden" as the last log entry.
        for (int i = 0; i < 7; i++) Jugar("button Fire1");
        Assert.Equal(0f, Time.timeScale);
        Dijeron("cajaCerdo: ¡Hola, gallina!", "cajaGallina: ¡Hola! Soy", "cajaCerdo: ¡Me alegra", "cajaGallina: Sí, estoy",
            "cajaCerdo: Admirable", "cajaGallina: ¡Sí! Seremos", "cajaCerdo: ¡Luchemos juntos! Derribaremos");
        Jugar("button Fire1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("cajaCerdo hidden", Engine.log.Last());
    }

    [Fact]
    public void RightShiftSwitchesToTheHenAndBack()
    {
        Juego.Iniciar(2);
        var cerdo = Obj("Cerdo").transform;
        var ave = Obj("Gallina");
        // After the switch only the hen moves. The tags swap so that "Player" follows the
        // controlled character, and the hen's combat becomes enabled.
        Jugar("key RightShift", "axis Horizontal 1", "wait 0.5");
        Assert.Equal(0f, cerdo.position.x);
        Assert.Equal(6f, ave.transform.position.x, 1);
        Assert.Equal("Player", ave.tag);
        Assert.Equal("player2", cerdo.tag);
        Assert.True(ave.GetComponent<combatePlayer>().enabled);
        Jugar("key RightShift");
        var x = ave.transform.position.x;
        Jugar("wait 0.5");
        Assert.Equal(x, ave.transform.position.x);
        // Switching back stops the hen. The pig then covers about 2 units in 0.5 s, matching 4
        // units a second.
        Assert.InRange(cerdo.position.x, 1.9f, 2.1f);
        Assert.False(ave.GetComponent<combatePlayer>().enabled);
    }

    [Fact]
    public void PigPicksUpThePitchfork()
    {
        Juego.Iniciar(2);
        Jugar("axis Horizontal -1", "wait 1");
        Assert.True(Obj("Cerdo").GetComponent<Animator>().GetBool("Horca"));
        Assert.Contains("armaHud animation horca", Engine.log);
        Assert.Null(Obj("Horca"));
        // La gallina que la toca se la lleva ella.
        Juego.Iniciar(2);
        Jugar("key RightShift", "axis Horizontal -1", "wait 1.6");
        Assert.True(Obj("Gallina").GetComponent<Animator>().GetBool("Horca"));
        Assert.False(Obj("Cerdo").GetComponent<Animator>().GetBool("Horca"));
    }

    [Fact]
    public void ExitLoadsNivel2WithThePigAndTheHud()
    {
        Juego.Iniciar(2);
        var cerdo = Obj("Cerdo");
        Jugar("axis Vertical 1", "wait 1.2");
        Assert.Equal("Nivel2", SceneManager.GetActiveScene().name);
        // The exact same pig object is carried into Nivel2.
        Assert.Same(cerdo, Obj("Cerdo"));
        Assert.NotNull(Obj("Hud"));
    }

    [Fact]
    public void GameOverButtonsLoadNivel1AndTheMenu()
    {
        Juego.Iniciar(5);
        Jugar("send GameOver LoadGame");
        // From game over, LoadGame returns to Nivel1 (2) and MainMenu to the menu (1).
        Assert.Equal(2, Escena);
        Juego.Iniciar(5);
        Jugar("send GameOver MainMenu");
        Assert.Equal(1, Escena);
    }

    [Fact]
    public void ObjectThatIsAliveReportsThePersistingPigPosition()
    {
        Juego.Iniciar(2);
        Jugar("axis Vertical 1", "wait 0.5");
        Assert.Same(Obj("Cerdo"), ObjectThatIsAlive.Instance.gameObject);
        // Half a second up at 4 units a second gives y = 2, which the status report shows as the
        // live position.
        Assert.Contains("vivo (0.00, 2.00, 0.00)", Juego.Estado());
    }

    [Fact]
    public void HeartsChangeOnTheBandEdgesAndAHitPastZeroKillsOnce()
    {
        Juego.Iniciar(2);
        var cerdo = Obj("Cerdo").GetComponent<combatePlayer>();
        Jugar("wait 0.1");
        // Damage is applied directly in steps of 20 and 20, then 170, for 210 in total. Each step
        // crosses a heart band, and the final 10 lands after death must not replay the Death
        // animation.
        cerdo.recibirDaño(20);
        Assert.Contains("corazon5 animation heartHalf", Engine.log);
        cerdo.recibirDaño(20);
        Assert.Contains("corazon5 animation heartEmpty", Engine.log);
        cerdo.recibirDaño(170);
        cerdo.recibirDaño(10);
        Assert.Contains("corazon1 animation heartEmpty", Engine.log);
        Assert.Single(Engine.log, "Cerdo animation Death");
    }

    [Fact]
    public void AHitPastZeroKillsAnEnemyOnce()
    {
        Juego.Iniciar(2);
        var granjero = Obj("Granjero").GetComponent<EnemiesController>();
        var tirador = Obj("Tirador").GetComponent<Enemy2Controller>();
        Jugar("wait 0.1");
        // Three 60-point hits on the farmer and one 150-point hit on the shooter each go past
        // zero. Each must log Death once, and after 1 s neither is active.
        granjero.TomarDaño(60);
        granjero.TomarDaño(60);
        granjero.TomarDaño(60);
        tirador.TomarDaño(150);
        Assert.Single(Engine.log, "Granjero animation Death");
        Assert.Single(Engine.log, "Tirador animation Death");
        Jugar("wait 1");
        Assert.False(granjero.gameObject.activeInHierarchy || tirador.gameObject.activeInHierarchy);
    }

    [Fact]
    public void OnlyThePlayerSetsOffTheTriggers()
    {
        Juego.Iniciar(2);
        // Enemies are moved elsewhere while the pig stands still. The scene staying 2 and the
        // pitchfork remaining show that neither trigger fires for them.
        Obj("Granjero").transform.position = new Vector3(0, 6);
        Obj("Tirador").transform.position = new Vector3(-4, 0);
        Jugar("wait 0.2");
        Assert.Equal(2, Escena);
        Assert.NotNull(Obj("Horca"));
    }

    [Fact]
    public void EnemyWithNoCerdoStops()
    {
        // Starting Nivel2 directly gives a spawned enemy no pig to chase. It stays 150 units from
        // the origin.
        Juego.Iniciar(4);
        Jugar("wait 0.5");
        var enemigo = Engine.objects.First(o => o.name is "Granjero(Clone)" or "Tirador(Clone)");
        Assert.Equal(150f, enemigo.transform.position.magnitude, 3);
    }
}
