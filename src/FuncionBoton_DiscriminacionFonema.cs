/*
 * Handles clicks for the phoneme discrimination activity: four audio buttons play clips 0 to 3
 * through Controlador_DiscriminaciónFonema, and the other buttons call its navigation, restart or
 * skip methods. After the switch, every click, whatever the button, turns the speaker animation
 * off and starts EsperarGrabacion with the stored audioLength. Because of that, each object using
 * this script needs an Animator.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class FuncionBoton_DiscriminacionFonema : MonoBehaviour
{
    public Controlador_DiscriminaciónFonema controladorDiscriminacionFonema;
    private Animator animator;

    private string botonID; // Variable para guardar el identificador del botón
    /// <summary>
    /// Kept across clicks and starts at 0, and only the audio cases update it.
    /// </summary>
    private float audioLength;

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorDiscriminacionFonema == null)
        {
            Debug.LogError("No se ha asignado una referencia al ImageSlider.");
            enabled = false; // Desactivar el script si no se puede obtener la referencia
            return;
        }
        botonID = gameObject.name;
    }

    private IEnumerator OnMouseDown()
    {
            switch (botonID)
            {
                case "BotonAudio1":
                    // Button names map to zero-based indices: "BotonAudio1" plays index 0 and
                    // "BotonAudio4" plays index 3.
                    audioLength = controladorDiscriminacionFonema.ReproducirAudio(0);
                    break;
                case "BotonAudio2":
                    audioLength = controladorDiscriminacionFonema.ReproducirAudio(1);
                    break;
                case "BotonAudio3":
                    audioLength = controladorDiscriminacionFonema.ReproducirAudio(2);
                    break;
                case "BotonAudio4":
                    audioLength = controladorDiscriminacionFonema.ReproducirAudio(3);
                    break;
                case "BotonVolver":
                    controladorDiscriminacionFonema.Volver();
                    break;
                case "BotonReiniciar":
                    controladorDiscriminacionFonema.Reiniciar();
                    break;
                case "BotonSiguiente":
                    controladorDiscriminacionFonema.Siguiente();
                    break;
                case "BotonSkip":
                    // Disabling the collider stops further OnMouseDown calls, so skip can be
                    // clicked only once, and this class never turns the collider back on.
                    GetComponent<BoxCollider2D>().enabled = false; // Deshabilitar el BoxCollider
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorDiscriminacionFonema.Skip();
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                default:
                    Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                    break;
            }
            // Also runs for non-audio buttons and reuses the last audioLength. For example, after
            // an audio click that returned 1.8, a later BotonVolver click also hides the speaker
            // for 1.8 seconds, and before any audio has played the wait is 0.
            animator = gameObject.GetComponent<Animator>();
            animator.SetBool("altavozConectado", false);
            StartCoroutine(EsperarGrabacion(audioLength));
        
    }
    private IEnumerator EsperarGrabacion(float tiempo)
    {
        // Esperar a que termine la grabación durante el tiempo especificado
        yield return new WaitForSeconds(tiempo);

        // Acciones a realizar después de que termine la grabación
        if (animator != null)
        {
            animator.SetBool("altavozConectado", true);
        }
    }
}
