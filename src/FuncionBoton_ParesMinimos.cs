/*
 * Handles clicks for the minimal pairs activity through Controlador_ParesMinimos: two mark buttons
 * call Marcar with true or false, two audio buttons play clips 0 and 1, and the rest restart,
 * navigate or skip. After the switch, every click turns the speaker animation off and starts
 * EsperarGrabacion with audioLength. Because of that, every object using this script needs an
 * Animator.
 */
using UnityEngine;
using System.Collections;

public class FuncionBoton_ParesMinimos : MonoBehaviour
{
    public Controlador_ParesMinimos controladorParesMinimos;
    private Animator animator;
    public Sprite botonPulsado;
    public Sprite botonSinPulsar;

    private string botonID; // Variable para guardar el identificador del botón
    /// <summary>
    /// Holds the length returned by the last audio click and keeps it for later clicks, and it
    /// starts at 0.
    /// </summary>
    private float audioLength;

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorParesMinimos == null)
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
                case "BotonMarcado1":
                    controladorParesMinimos.Marcar(true);
                    break;
                case "BotonMarcado2":
                    controladorParesMinimos.Marcar(false);
                    break;
                case "BotonAudio1":
                    // "BotonAudio1" plays index 0 and "BotonAudio2" plays index 1, and the
                    // returned value sets how long the speaker animation stays off.
                    audioLength = controladorParesMinimos.ReproducirAudio(0);
                    break;
                case "BotonAudio2":
                    audioLength = controladorParesMinimos.ReproducirAudio(1);
                    break;
                case "BotonVolver":
                    controladorParesMinimos.Volver();
                    break;
                case "BotonReiniciar":
                    controladorParesMinimos.Reiniciar();
                    break;
                case "BotonSiguiente":
                    controladorParesMinimos.Siguiente();
                    break;
                case "BotonComprobar":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorParesMinimos.Reiniciar();
                    // Waiting at least one frame makes the Activa flag a short pulse that the
                    // Animator can see.
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                case "BotonSkip":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorParesMinimos.Skip();
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                default:
                    Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                    break;
            }
            // Also runs for mark, navigation and skip buttons and reuses the previous audioLength,
            // so after an audio click that returned 2, a mark click hides the speaker again for 2
            // seconds. For the yielding cases this runs only after the wait.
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
