/*
 * Keeps an event string, which starts as a fixed scene-entry text, that getEvento returns and
 * setEvento replaces, along with sample date and time strings and a relative data file path.
 */
using System.Collections.Generic;
using UnityEngine;

public class Prueba : MonoBehaviour
{
    List<string> lista;
    List<List<string>> listaGrande;
    private void Start()
    { }

    private string fecha = "Fecha actual si";
    private string evento = "Entrada en escenario 1";
    private string hora = "Hora actual si";
    
    public void SaveData(ref GameData data)
    {
    }

    //Pruebas de guardado de datos
    private string dataDirPath = "./";
    private string dataFileName = "data.json";

    public string getEvento() { return evento; }
    public void setEvento(string nuevoEvento) {  evento = nuevoEvento; }
}
