/*
 * Declares the shapes of the options JSON and picks one option for a phoneme at random.
 * SeleccionOpcion loads the DiscriminacionFonema/listaOpciones TextAsset from Resources and parses
 * it with JsonUtility. It keeps the options whose fonema matches and returns one of them.
 * SeleccionOpcionImagenes unwraps the chosen option's texture-audio list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public class FuncionesJSON : MonoBehaviour
{
    
    static int num = 0;
    static bool flag = true;



    [Serializable]
    public class PrefixesData
    {
        public List<string> prefixes;
    }

    [Serializable]
    public class Direccion
    {
        public string textura;
        public string audio;
        public int contieneFonema;
    }

    [Serializable]
    public class Opcion
    {
        public string fonema;
        public List<Direccion> texturaAudio;
    }
    [Serializable]
    public class OpcionesJSON
    {
        public List<Opcion> opciones;
    }

    /// <summary>
    /// Copies the texture names in list order; a null list throws NullReferenceException.
    /// </summary>
    public List<string> getTexturas(List<Direccion> lista) {
        List<string> texturas = new List<string>();
        foreach (Direccion direccion in lista) {
            texturas.Add(direccion.textura);
        }
        return texturas;
    }
    

    public static Opcion SeleccionOpcion(string fonema)
    {
        // Ruta del archivo de opciones en Resources
        string filePathOpciones = "DiscriminacionFonema/listaOpciones";

        // Carga el documento desde Resources

        // Convierte el texto del documento a un texto


        string loadedText = Resources.Load<TextAsset>(filePathOpciones).ToString();
        

        // JsonUtility needs an object at the top level, and the file's field names must match
        // opciones, fonema, texturaAudio, textura, audio and contieneFonema.
        OpcionesJSON opcionesDocumento = JsonUtility.FromJson<OpcionesJSON>(loadedText);



        // Uses an exact, case-sensitive comparison on fonema.
        List<Opcion> opcionesFiltradas = opcionesDocumento.opciones.Where(opcion => opcion.fonema == fonema).ToList();

        // With no match the caller gets null. Otherwise the int overload of Random.Range excludes
        // its upper bound, so any of the Count matches can be picked.
        if (opcionesFiltradas.Count == 0)
        {
            Debug.LogWarning($"No se encontró ninguna opción con el fonema: {fonema}");
            return null;
        }

        // Escoge un elemento aleatorio de la lista filtrada

        return opcionesFiltradas[UnityEngine.Random.Range(0, opcionesFiltradas.Count)];
    }


    public static List<Direccion> SeleccionOpcionImagenes(string fonema)
    {

        // Returns an empty list, not null, when no option matches. Otherwise it returns the
        // option's own list object.
        List<Direccion> devolver = new List<Direccion>();

        Opcion resultado = SeleccionOpcion(fonema);

        if (resultado != null)
        {
            devolver = resultado.texturaAudio;
        }
        else
        {
            Debug.LogError("No se encontró la opción con nombre.");
        }

        return devolver;
    }




    public static void SetFlagTrue() { 
    
        flag = true;
    }



}
