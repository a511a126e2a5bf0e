/*
 * Handles clicks for the pairs activity: eight card images flip their card through
 * Controlador_Parejas, and the other buttons record, play audio, restart, navigate or skip. The
 * GameObject's name, cached in Start, picks the case. Because OnMouseDown returns IEnumerator,
 * Unity runs it as a coroutine, which lets the skip case hold Activa true for a frame. The audio
 * case shares the animator field with EsperarGrabacion, which sets the speaker flag back to true
 * once the returned time has passed.
 */
using UnityEngine;
using System.Collections;

public class FuncionBoton_Parejas : MonoBehaviour
{
    public Controlador_Parejas controladorParejas;
    private Animator animator;

    private string botonID; // Variable para guardar el identificador del botón
    

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorParejas == null)
        {
            Debug.LogError("No se ha asignado una referencia al ImageSlider.");
            enabled = false; // Desactivar el script si no se puede obtener la referencia
            return;
        }
        // A name the switch does not list only produces a warning when clicked.
        botonID = gameObject.name;
    }

    private IEnumerator OnMouseDown()
    {
        
            switch (botonID)
            {
                case "Imagen1":
                    // Card names are one-based and indices are zero-based: "Imagen1" flips card 0
                    // and "Imagen8" flips card 7.
                    controladorParejas.Voltear(0, true);
                    break;
                case "Imagen2":
                    controladorParejas.Voltear(1, true);
                    break;
                case "Imagen3":
                    controladorParejas.Voltear(2, true);
                    break;
                case "Imagen4":
                    controladorParejas.Voltear(3, true);
                    break;
                case "Imagen5":
                    controladorParejas.Voltear(4, true);
                    break;
                case "Imagen6":
                    controladorParejas.Voltear(5, true);
                    break;
                case "Imagen7":
                    controladorParejas.Voltear(6, true);
                    break;
                case "Imagen8":
                    controladorParejas.Voltear(7, true);
                    break;
                case "BotonReiniciar":
                    controladorParejas.Reiniciar();
                    break;
                case "BotonGrabar":
                    animator = gameObject.GetComponent<Animator>();
                    // Toggles the stored flag on each click, so the microphone animation
                    // alternates between pressed and released while GrabarPalabraClave is called
                    // every time.
                    animator.SetBool("MicroPulsado", !animator.GetBool("MicroPulsado"));
                    controladorParejas.GrabarPalabraClave();
                    break;
                case "BotonAudio":
                    float tiempo = controladorParejas.ReproducirAudio(false);
                    animator = gameObject.GetComponent<Animator>();
                    // Example: a returned time of 3 keeps altavozConectado false for 3 seconds
                    // before EsperarGrabacion restores it.
                    animator.SetBool("altavozConectado", false);
                    StartCoroutine(EsperarGrabacion(tiempo));
                    break;
                case "BotonVolver":
                    controladorParejas.Volver();
                    break;
                case "BotonSiguiente":
                    controladorParejas.Siguiente();
                    break;
                case "BotonSkip":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorParejas.Skip();
                    // Waiting at least one frame lets the Animator register Activa before it is
                    // cleared.
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                default:
                    Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                    break;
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
}
