using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelLoad : MonoBehaviour
{
    
    public GameObject loadingScreen;
    public Slider slider;
    public Text progressText;

    public void LoadLevel(int sceneIndex)
    {
    
        StartCoroutine(LoadAsynchronously(sceneIndex));

    }

    IEnumerator LoadAsynchronously (int sceneIndex)
    {
        loadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        // Holding activation stops Unity at progress 0.9 until allowed; isDone only becomes true
        // after that.
        operation.allowSceneActivation = false; // Deshabilitar la carga automática de la escena
        
        float progress = 0f;
        float loadingSpeed = 0.5f; // Velocidad de carga deseada (en segundos)

        while (!operation.isDone)
        {
            // Actualizar el progreso gradualmente hacia operation.progress
            progress = Mathf.MoveTowards(progress, operation.progress, Time.deltaTime * loadingSpeed);
            slider.value = progress;
            progressText.text = (progress * 100f).ToString("F0") + "%"; // Mostrar el porcentaje sin decimales

            // Si el progreso está en 90% o más, activar la carga de la escena automáticamente
            if (progress >= 0.9f)
            {
                slider.value = 1f; // Establecer el valor del Slider a 1 para indicar que está listo para completar la barra de progreso
                operation.allowSceneActivation = true; // Activar la carga automática de la escena
            }

            yield return null;
        }
    }
}
