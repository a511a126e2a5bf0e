/*
 * Routes clicks on a button object to ControladorImagenes, and the GameObject's own name, cached
 * in Start as botonID, decides which action runs. Unity runs OnMouseDown as a coroutine because it
 * returns IEnumerator, so some cases can yield to hold an animator flag for a frame. Every click
 * is ignored while flagAcierto is false, and SetFlagAcierto is the way to change that. The audio
 * case passes the returned time to EsperarGrabacion, which turns the speaker animation back on
 * afterwards.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Windows.Speech;
using System.Collections;

public class FuncionBoton : MonoBehaviour
{
    public ControladorImagenes controladorImagenes;
    private Animator animator;

    private string botonID; // Variable para guardar el identificador del botón
    /// <summary>
    /// Starts true, so clicks work until SetFlagAcierto(false) is called.
    /// </summary>
    private bool flagAcierto = true;

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorImagenes == null)
        {
            Debug.LogError("No se ha asignado una referencia al ImageSlider.");
            enabled = false; // Desactivar el script si no se puede obtener la referencia
            return;
        }
        // Renaming the object in the scene changes which case runs, and a name the switch does not
        // list only logs a warning.
        botonID = gameObject.name;
    }

    private IEnumerator OnMouseDown()
    {
        if (flagAcierto)
        {
            switch (botonID)
            {
                case "BotonSeguir":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorImagenes.ImagenSiguiente();
                    // WaitForSeconds lasts at least one frame, so the Animator sees Activa as true
                    // before it is cleared, which makes the flag a short pulse.
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                case "BotonAnterior":
                    controladorImagenes.ImagenAnterior();
                    break;
                case "BotonMicro":
                    animator = gameObject.GetComponent<Animator>();
                    // Flips the stored flag, so each click alternates the microphone animation
                    // between on and off.
                    animator.SetBool("MicroPulsado", !animator.GetBool("MicroPulsado"));
                    controladorImagenes.GrabarPalabraClave();
                    break;
                case "BotonAudio":
                    float tiempo = controladorImagenes.ReproducirAudio();
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("altavozConectado", false);
                    // Example: if ReproducirAudio returns 2.5, altavozConectado is false now and
                    // is set back to true 2.5 seconds later.
                    StartCoroutine(EsperarGrabacion(tiempo));
                    break;
                case "BotonVolver":
                    controladorImagenes.Volver();
                    break;
                case "BotonSiguiente":
                    controladorImagenes.Siguiente();
                    break;
                case "BotonSkip":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorImagenes.Skip();
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                default:
                    Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                    break;
            }
        }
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
    public void SetFlagAcierto(bool flagAcierto)
    {
        this.flagAcierto = flagAcierto;
    }
}
