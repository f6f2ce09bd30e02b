/*
 * Runs a four-line boss conversation when the player is in the trigger and presses Fire1, then
 * swaps the camera's music track. Trigger enter and exit toggle isPlayerInRange and the prompt
 * mark. Update starts the dialogue or advances it by one line per press, with time frozen until
 * EndDialogue restores time, hides the boxes and changes music.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossDialog : MonoBehaviour
{
    [SerializeField] private GameObject dialogueMark;
    [SerializeField] private GameObject[] dialogueBoxes;
    [SerializeField] private Text[] dialogueTexts;

    // Musica
    [SerializeField] private AudioSource musicaActual;
    [SerializeField] private AudioClip siguienteMusica;
    private SoundManager soundManager;
    
    private bool isPlayerInRange;
    private bool isDialogueActive;
    private int dialogueIndex;
    private int lineIndex;

     void Start()
    {
        // Replaces any inspector-assigned source, so the closing track always plays through the
        // main camera's AudioSource.
        musicaActual = Camera.main.GetComponent<AudioSource>();
        soundManager = FindObjectOfType<SoundManager>();
    }
    private void Update()
    {
        // Update keeps running while Time.timeScale is 0, so Fire1 presses still advance the
        // dialogue during the pause.
        if (isPlayerInRange && Input.GetButtonDown("Fire1"))
        {
            if (!isDialogueActive)
            {
                StartDialogue();
            }
            else
            {
                NextDialogueLine();
            }
        }
    }

    private void StartDialogue()
    {
        isDialogueActive = true;
        dialogueMark.SetActive(false);
        dialogueIndex = 0;
        lineIndex = 0;
        Time.timeScale = 0f; // Pausar el juego

        NextDialogueLine();
    }

    private void NextDialogueLine()
    {
        // dialogueIndex and lineIndex rise together, so each press shows one line, alternating box
        // 0 and box 1: index 0 shows granjeroLines[0], 1 cerdoLines[0], 2 granjeroLines[1] and 3
        // cerdoLines[1]; the press at index 4 ends the dialogue.
        if (dialogueIndex < 4) // Granjero + Cerdo = 4 líneas de diálogo en total
        {
            SetActiveDialogueBox(dialogueIndex % 2);
            string line = GetDialogueLine(dialogueIndex % 2);
            dialogueTexts[dialogueIndex % 2].text = line;

            dialogueIndex++;
            lineIndex++;
        }
        else
        {
            EndDialogue();
        }
    }

    private string GetDialogueLine(int characterIndex)
    {
        string[] granjeroLines = new string[]
        {
            "¿Qué haces fuera de tu jaula? Te has portado mal, has alterado a los demás animales, ¡y hasta has matado a mis compañeros! Eres un cerdo muy malo y hay que castigarte.",
            "¿Revolución? Eres un cerdo ridículo. No eres más mi propiedad, mi comida, mi chuleta, mi jamón... ¿Serán tus carrillos tan deliciosos como los de tus hermanos?"
        };

        string[] cerdoLines = new string[]
        {
            "¡Inténtalo si puedes! Ahora que soy libre, no me someteré más a los humanos. Tengo a los demás animales de mi lado y la revolución ha comenzado.",
            "¡Cómo te atreves! Escapé de esta vida humillante y no descansaré hasta obtener venganza, por mí y por todos mis compañeros. Pagarás por tus acciones."
        };

        // Both counters hold the same value, so either branch indexes by half of it; a limit of 5
        // would make index 4 ask for granjeroLines[2] and show the fallback text.
        if (characterIndex == 0 && lineIndex / 2 < granjeroLines.Length)
        {
            return granjeroLines[lineIndex / 2];
        }
        else if (characterIndex == 1 && dialogueIndex / 2 < cerdoLines.Length)
        {
            return cerdoLines[dialogueIndex / 2];
        }

        return "Línea de diálogo no encontrada";
    }

    private void EndDialogue()
    {
        isDialogueActive = false;
        dialogueMark.SetActive(true);
        Time.timeScale = 1f; // Reanudar el juego

        // Hides every box, including the one with the last line, because SetActiveDialogueBox runs
        // only while lines remain.
        foreach (GameObject dialogueBox in dialogueBoxes)
        {
            dialogueBox.SetActive(false);
        }
        // Finishing the dialogue again while still in range restarts siguienteMusica from its
        // beginning.
        musicaActual.Stop();
        musicaActual.clip = siguienteMusica;
        musicaActual.Play();
    
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isPlayerInRange = true;
            dialogueMark.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            dialogueMark.SetActive(false);
            isPlayerInRange = false;
        }
    }

    private void SetActiveDialogueBox(int index)
    {
        for (int i = 0; i < dialogueBoxes.Length; i++)
        {
            dialogueBoxes[i].SetActive(i == index);
        }
    }
}
