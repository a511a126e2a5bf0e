/*
 * Static helpers for playing a clip and stepping through an ordered list of activity scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Funciones : MonoBehaviour
{
    /// <summary>
    /// Returns the clip length so callers can wait on it; a null clip logs an error and gives 0.
    /// </summary>
    public static float ReproducirAudio(AudioClip audio, AudioSource audioDisplay)
    {
        audioDisplay.clip = audio; // Establecer el audio en el objeto AudioSource

        if (audioDisplay.clip != null)
        {
            audioDisplay.Play(); // Reproducir el sonido cargado
            return audioDisplay.clip.length;
        }

        Debug.LogError("Error en en path de los audios.");
        return 0.0f;
    }

    public static void Siguiente(List<string> actividadOrder)
    {
        Scene scene = SceneManager.GetActiveScene();
        scene = SceneManager.GetSceneByBuildIndex(scene.buildIndex);
        string currentSceneName = scene.name;

        // With order [A, B, C]: in B the index is 1 and C loads; in C the index equals Count-1 and
        // Resultados loads; a name not in the list resets the data flag and returns to the
        // chooser.
        int actualIndex = actividadOrder.IndexOf(currentSceneName);

        if (actualIndex == -1)
        {
            //error
            StringListManager.dataInitialized = false;
            SceneManager.LoadScene("EleccionActividad");
            return;
        }

        if(actualIndex == actividadOrder.Count-1)
        {
            //estamos en la última escena
            SceneManager.LoadScene("Resultados");
            return;
        }

        SceneManager.LoadScene(actividadOrder[actualIndex + 1]);
    }

    public static void Volver(List<string> actividadOrder)
    {
        // An empty list also goes to Inicio.
        if (actividadOrder.Count == 1)
        {
            SceneManager.LoadScene("EleccionActividad");
        }
        else
        {
            SceneManager.LoadScene("Inicio");
        }
        
    }
}
