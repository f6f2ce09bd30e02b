/*
 * Runs a seven-line exchange between the pig and the hen. Entering the trigger with the Player tag
 * shows the mark, and Fire1 starts or advances the dialogue while time is frozen. The end restores
 * time and hides the boxes, without changing music.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChickenDialog : MonoBehaviour
{
    [SerializeField] private GameObject dialogueMark;
    [SerializeField] private GameObject[] dialogueBoxes;
    [SerializeField] private Text[] dialogueTexts;

    /// <summary>
    /// isDialogueActive decides whether Fire1 starts the conversation or advances it.
    /// </summary>
    private bool isPlayerInRange;
    private bool isDialogueActive;
    private int dialogueIndex;
    private int lineIndex;

    private void Update()
    {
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
        // Lines alternate between box 0 and box 1. Indices 0, 2, 4 and 6 give cerdoLines[0] to
        // [3], and 1, 3 and 5 give gallinaLines[0] to [2]. The eighth press ends the dialogue.
        if (dialogueIndex < 7) // Cerdo + Gallina = 7 líneas de diálogo en total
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
        string[] cerdoLines = new string[]
        {
            "¡Hola, gallina! ¿Qué estás haciendo aquí en medio de la granja?",
            "¡Me alegra oír eso! Pero debes saber que esta rebelión no será fácil. Los granjeros superan en número. ¿Estás segura de que quieres correr ese riesgo?",
            "Admirable decisión, Cocloteja. Unámonos para reclamar nuestros derechos y poner fin a la opresión.",
            "¡Luchemos juntos! Derribaremos las cadenas de la opresión. Nada nos detendrá en nuestra búsqueda de un mundo libre y respetuoso para todos."
        };

        string[] gallinaLines = new string[]
        {
            "¡Hola! Soy Cocloteja, la gallina, te he estado observándo enfrentandote a los granjeros y quiero unirme a tu rebelión. Estoy cansada de vivir en jaulas y ser tratada solo como una máquina de poner huevos.",
            "Sí, estoy segura. Prefiero una vida de libertad, aunque sea breve. Estoy cansada de ser tratada como una simple mercancía. ¡Luchemos juntos por nuestra libertad!",
            "¡Sí! Seremos la voz de los oprimidos. Inspiremos a otros a unirse. ¡Luchemos por la libertad!"
        };

        // Index 6 reads cerdoLines[3], the last entry, so the fallback is not reached at the limit
        // of 7; at 8, index 7 would ask for gallinaLines[3] and show the fallback.
        if (characterIndex == 0 && lineIndex / 2 < cerdoLines.Length)
        {
            return cerdoLines[lineIndex / 2];
        }
        else if (characterIndex == 1 && dialogueIndex / 2 < gallinaLines.Length)
        {
            return gallinaLines[dialogueIndex / 2];
        }

        return "Línea de diálogo no encontrada";
    }

    /// <summary>
    /// Leaves isPlayerInRange unchanged, so a player still inside the trigger restarts the
    /// conversation from the first line with the next Fire1.
    /// </summary>
    private void EndDialogue()
    {
        isDialogueActive = false;
        dialogueMark.SetActive(true);
        Time.timeScale = 1f; // Reanudar el juego

        foreach (GameObject dialogueBox in dialogueBoxes)
        {
            dialogueBox.SetActive(false);
        }
        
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

    /// <summary>
    /// Enables only the box matching index and disables the rest; dialogueTexts needs at least two
    /// entries since it uses the same parity index.
    /// </summary>
    private void SetActiveDialogueBox(int index)
    {
        for (int i = 0; i < dialogueBoxes.Length; i++)
        {
            dialogueBoxes[i].SetActive(i == index);
        }
    }
}
