/*
 * Sends clicks on the answer images and control buttons of the correct-selection activity to
 * ControladorSeleccionCorrecta, and the GameObject's name, cached in Start, picks the case. An
 * image reports the texture name of its current sprite as the chosen answer. OnMouseDown is a
 * coroutine so the skip button can hold its Activa flag for a frame. The audio button starts
 * EsperarGrabacion, which turns the speaker animation back on once the returned time has passed.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class FuncionBotonSeleccionCorrecta : MonoBehaviour
{
    public ControladorSeleccionCorrecta controladorSeleccionCorrecta;
    private Animator animator;

    private string botonID; // Variable para guardar el identificador del botón
    

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorSeleccionCorrecta == null)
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
                case "Imagen1":
                    // All six image cases do the same thing, so the answer is identified by the
                    // sprite's texture name, not by which slot was clicked.
                    controladorSeleccionCorrecta.ComprobarImagen(GetComponent<SpriteRenderer>().sprite.texture.name);
                    break;
                case "Imagen2":
                    controladorSeleccionCorrecta.ComprobarImagen(GetComponent<SpriteRenderer>().sprite.texture.name);
                    break;
                case "Imagen3":
                    controladorSeleccionCorrecta.ComprobarImagen(GetComponent<SpriteRenderer>().sprite.texture.name);
                    break;
                case "Imagen4":
                    controladorSeleccionCorrecta.ComprobarImagen(GetComponent<SpriteRenderer>().sprite.texture.name);
                    break;
                case "Imagen5":
                    controladorSeleccionCorrecta.ComprobarImagen(GetComponent<SpriteRenderer>().sprite.texture.name);
                    break;
                case "Imagen6":
                    controladorSeleccionCorrecta.ComprobarImagen(GetComponent<SpriteRenderer>().sprite.texture.name);
                    break;
                case "BotonAudio":
                    // Declared outside the try so it can be used after it, and the break in the
                    // catch guarantees it is assigned on every path that reaches the animator.
                    float tiempo;
                    try
                    {
                        tiempo = controladorSeleccionCorrecta.ReproducirAudio();
                    }
                    catch (System.ArgumentNullException e)
                    {
                        Debug.LogError("Se produjo un error al reproducir el audio: " + e.Message);
                        // On failure the switch is left without touching the animator, so the
                        // speaker animation stays as it was and no wait starts.
                        break;
                    }
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("altavozConectado", false);
                    StartCoroutine(EsperarGrabacion(tiempo));
                    break;
                case "BotonVolver":
                    controladorSeleccionCorrecta.Volver();
                    break;
                case "BotonSiguiente":
                    controladorSeleccionCorrecta.Siguiente();
                    break;
                case "BotonSkip":
                    // Without a collider OnMouseDown is no longer sent, so the skip button accepts
                    // only one click, and nothing in this class turns the collider back on.
                    GetComponent<BoxCollider2D>().enabled = false; // Deshabilitar el BoxCollider
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorSeleccionCorrecta.Skip();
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
