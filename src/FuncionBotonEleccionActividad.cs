/*
 * Acts as a menu button: on a click it reads its GameObject's name, cached in Start, and either
 * loads a scene by name, quits the application or asks ControladorGeneradorOpciones to start or
 * load activities. For LoadScene to find them, the scene names must match scenes included in the
 * build settings.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Windows.Speech;
using UnityEngine.SceneManagement;

public class FuncionBotonEleccionActividad : MonoBehaviour
{
    private Animator animator;

    /// <summary>
    /// Only the "Inicio" and "Actividades" cases use this reference, and nothing checks it for
    /// null, so it must be assigned on those objects.
    /// </summary>
    public ControladorGeneradorOpciones controladorGeneradorOpciones;
    private string botonID; // Variable para guardar el identificador del botón
    

    void Start()
    {
        // Any name the switch does not list only logs a warning when clicked.
        botonID = gameObject.name;
    }

    private void OnMouseDown()
    {

            switch (botonID)
            {
                case "Actividad1":
                    SceneManager.LoadScene("1RepetirPalabra");
                    break;
                case "Actividad2":
                    SceneManager.LoadScene("2SeleccionCorrecta");
                    break;
                case "Actividad3":
                    SceneManager.LoadScene("3ActividadDiscriminacionFonema");
                    break;
                case "Actividad4":
                    SceneManager.LoadScene("4ActividadParejas");
                    break;
                case "Actividad5":
                    SceneManager.LoadScene("5ActividadSilabasCorrectas");
                    break;
                case "Actividad6":
                    SceneManager.LoadScene("6ActividadParesMinimos");
                    break;
                case "BotonSalir":
                    // Application.Quit has no effect when running inside the Unity editor.
                    Application.Quit();
                    break;
                case "BotonFonema":
                    SceneManager.LoadScene("EleccionFonema");
                    break;
                case "Inicio":
                    controladorGeneradorOpciones.IniciarActividades();
                    break;
                case "Actividades":
                    controladorGeneradorOpciones.CargaActividades();
                    break;
                case "BotonVolver":
                    SceneManager.LoadScene("Inicio");
                    break;
                case "BotonCreditos":
                    SceneManager.LoadScene("Creditos");
                    break;
                default:
                    Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                    break;
            }
        
    }
}
