/*
 * Handles clicks for the correct-syllables activity through Controlador_SilabasCorrectas, and the
 * GameObject's name, cached in Start, picks the case. A syllable button toggles its sprite and
 * reports the word and the syllable read from a TextMeshPro under its parent. The check, next and
 * skip buttons pulse the Activa animator flag for a frame around their controller call. The audio
 * button goes through ReproducirAudio, which turns the speaker animation off and relies on
 * EsperarGrabacion to turn it back on.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;

public class FuncionBoton_SilabasCorrectas : MonoBehaviour
{
    public Controlador_SilabasCorrectas controladorSilabasCorrectas;
    private Animator animator;
    public Sprite botonPulsado;
    public Sprite botonSinPulsar;

    private string botonID; // Variable para guardar el identificador del botón
    private float audioLength;


    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorSilabasCorrectas == null)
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
                case "BotonSilaba":
                    // Compares sprite references: a pulsado sprite becomes sinPulsar, and any
                    // other sprite, including one that is neither of the two, becomes pulsado.
                    if (GetComponent<SpriteRenderer>().sprite == botonPulsado)
                    {
                        GetComponent<SpriteRenderer>().sprite = botonSinPulsar;
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().sprite = botonPulsado;
                    }
                    // GetComponentInChildren searches the parent and its descendants and returns
                    // the first active TextMeshPro. That object's name is used as the word and its
                    // text as the syllable, so the parent must exist and hold one.
                    string palabra = transform.parent.GetComponentInChildren<TextMeshPro>().gameObject.name;
                    string textoSilaba = transform.parent.GetComponentInChildren<TextMeshPro>().text;
                    controladorSilabasCorrectas.ActualizarBotones(palabra, textoSilaba);
                    break;
                case "BotonComprobar":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorSilabasCorrectas.ComprobarRespuesta();
                    // Holding Activa for at least one frame lets the Animator register the press
                    // before it is reset.
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                case "BotonAudio1":
                    ReproducirAudio();
                    break;

                case "BotonReiniciar":
                    controladorSilabasCorrectas.Reiniciar();
                    break;

                case "BotonVolver":
                    controladorSilabasCorrectas.Volver();
                    break;
                case "BotonSiguiente":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorSilabasCorrectas.Siguiente();
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                case "BotonSkip":
                    animator = gameObject.GetComponent<Animator>();
                    animator.SetBool("Activa", true);
                    controladorSilabasCorrectas.Skip();
                    yield return new WaitForSeconds(0.01f);
                    animator.SetBool("Activa", false);
                    break;
                default:
                    Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                    break;
            }
        
    }
    private void ReproducirAudio()
    {
        // The returned time sets the delay: for example, 1.5 keeps altavozConectado false for 1.5
        // seconds.
        float tiempo = controladorSilabasCorrectas.ReproducirAudio();
        animator = GetComponent<Animator>();
        animator.SetBool("altavozConectado", false);
        StartCoroutine(EsperarGrabacion(tiempo));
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
