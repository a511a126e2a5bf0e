/*
 * Turns a UI Button into a phoneme picker: Start fetches the activity order and wires CambioEscena
 * to the button's onClick. On a click, the button's label is saved as the "fonema" preference and
 * then the order is passed to Funciones.Volver. If no "CanvasFonemas" object exists, the script
 * disables itself before adding the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Windows.Speech;
using System.Collections.Generic;

public class PulsarFonema : MonoBehaviour
{

    public ControladorFonemas fonemas;
    private Button fonemaButton;


    List<string> actividadOrden = new List<string>();

    void Start()
    {
        actividadOrden = StringListManager.Instance.actividadOrder;
        GameObject canvasFonemas = GameObject.Find("CanvasFonemas");
        if (canvasFonemas == null)
        {
            Debug.LogError("No se ha asignado una referencia al Script fonemas.");
            enabled = false; // Desactivar el script si no se puede obtener la referencia
            return;
        }
        fonemas = canvasFonemas.GetComponent<ControladorFonemas>();


        fonemaButton = GetComponent<Button>();


        if (fonemaButton != null)
        {

            // Asignar el método CambioEscena al evento onClick del botón
            fonemaButton.onClick.AddListener(CambioEscena);
        }
        else
        {
            Debug.LogWarning("No se encontro un componente Button en el boton.");
        }





    }

    private void CambioEscena()
    {


        // Obtener el texto del botón
        TextMeshProUGUI buttonText = fonemaButton.GetComponentInChildren<TextMeshProUGUI>();

        // The first TextMeshProUGUI under the button supplies the stored text.
        PlayerPrefs.SetString("fonema", buttonText.text);


        Funciones.Volver(actividadOrden);

    }




}
