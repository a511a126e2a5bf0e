using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Buttons for the results screen.
/// </summary>
public class FuncionBoton_Resultados : MonoBehaviour
{
    public Controlador_Resultados controladorResultados;
    private Animator animator;

    private string botonID; // Variable para guardar el identificador del botón
    /// <summary>
    /// The animator and audioLength fields are never used in this class.
    /// </summary>
    private float audioLength;

    void Start()
    {
        // Verificar si la referencia al ImageSlider está asignada
        if (controladorResultados == null)
        {
            Debug.LogError("No se ha asignado una referencia al ImageSlider.");
            enabled = false; // Desactivar el script si no se puede obtener la referencia
            return;
        }
        botonID = gameObject.name;
    }

    private void OnMouseDown()
    {
        switch (botonID)
        {
            case "BotonVolver":
                controladorResultados.Volver();
                break;
            case "BotonAudios":
                // The scene name must match the review scene in the build settings.
                SceneManager.LoadScene("RevisionAudios");
                break;
            default:
                Debug.LogWarning("Identificador de botón desconocido: " + botonID);
                break;
        }
    }
}
