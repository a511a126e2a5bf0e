using UnityEngine;
using TMPro;
using System.Collections;

/// <summary>
/// Buttons for the audio review screen; only BotonVolver has an action.
/// </summary>
public class FuncionBoton_RevisionAudios : MonoBehaviour
{
    public ControladorRevisionAudios controladorRevisionAudios;
    private Animator animator;

    private string botonID; // Variable para guardar el identificador del botón
    /// <summary>
    /// Never assigned, so the timer below always waits 0 seconds.
    /// </summary>
    private float audioLength;

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorRevisionAudios == null)
        {
            Debug.LogError("No se ha asignado una referencia al ImageSlider.");
            enabled = false; // Desactivar el script si no se puede obtener la referencia
            return;
        }
        botonID = gameObject.name;
    }

    private void OnMouseDown()
    {

        if (botonID == "BotonVolver")
        {
            controladorRevisionAudios.Volver();
        }

        else
        {
            Debug.LogWarning("Identificador de botón desconocido: " + botonID);
        }

        // Runs even after an unknown ID, and needs an Animator on the object.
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
