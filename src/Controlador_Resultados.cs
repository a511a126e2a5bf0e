/*
 * Shows the results screen: Start reads the lists from StringListManager, clears its static
 * dataInitialized flag and writes the failed words into the TextoResultados text under Inicio;
 * Volver goes back using the activity order.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class Controlador_Resultados : MonoBehaviour
{
    List<ControladorGeneradorOpciones.Palabra> listaSilabasCorrectas = new List<ControladorGeneradorOpciones.Palabra>();
    List<string> actividadOrder = new List<string>();
    List<string> palabrasFalladas = new List<string>();


    // Start is called before the first frame update
    void Start()
    {
        listaSilabasCorrectas = StringListManager.Instance.stringListSilabasCorrectas;
        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;
        StringListManager.dataInitialized = false;
        //Asignamos a la palabra del texto el nombre correspondiente
        string palabrasFalladasString = string.Join(", ", palabrasFalladas);
        transform.Find("Inicio").Find("TextoResultados").GetComponent<TextMeshPro>().text = "Las palabras falladas han sido: \n" + palabrasFalladasString;
    }

    public void Volver()
    {
        Funciones.Volver(actividadOrder);
    }

}
