/*
 * Maps fixed event keys to the description texts that are written as the evento of log entries.
 * Altavoz and Escritor each create their own instance and look texts up by key.
 */
using System.Collections.Generic;
using UnityEngine;

public class Diccionario : MonoBehaviour
{
    private Dictionary<string, string> diccionario;

    /// <summary>
    /// Throws KeyNotFoundException for any key not added in the constructor. The lookup is
    /// case-sensitive.
    /// </summary>
    public string getDiccionario(string elemento) {

        return diccionario[elemento];
    }

    /// <summary>
    /// Fills the table in the constructor, so it is ready as soon as the object is created with
    /// new, as Altavoz and Escritor do. Add throws ArgumentException if a key is repeated.
    /// </summary>
    public Diccionario() {

        Dictionary<string, string> dictionary = new Dictionary<string, string>();

        // Add key-value pairs to the dictionary
        dictionary.Add("Entrada_Escenario", "Entrada en el escenario");
        dictionary.Add("Pausa", "Juego en pausa");
        dictionary.Add("Reanudado", "Juego reaunudado");
        dictionary.Add("Salida", "Salida del juego");
        dictionary.Add("Objeto_Pulsado", "Objeto del inventario pulsado");
        dictionary.Add("Entrada_Dinamica", "Entrada en la dinamica");
        dictionary.Add("Comienzo_Grabacion", "Comienzo de la grabacion");
        dictionary.Add("Grabacion_Correcta", "Grabacion correcta");
        dictionary.Add("Grabacion_Incorrecta", "Grabacion incorrecta");
        dictionary.Add("Fin_Grabacion", "Fin de la grabacion");
        dictionary.Add("Click_Altavoz", "Click en el altavoz");
        dictionary.Add("Salida_Dinamica", "Salida de la dinamica");
        dictionary.Add("Entrada_Produccion", "Entrada en la dinamica produccion");
        dictionary.Add("Entrada_Comprension", "Entrada en la dinamica comprension");
        dictionary.Add("Boton_Correcto", "Boton correcto");
        dictionary.Add("Boton_Incorrecto", "Boton incorrecto");
        dictionary.Add("Monedero_Pulsado", "Monedero pulsado");

        diccionario = dictionary;
    }


}
