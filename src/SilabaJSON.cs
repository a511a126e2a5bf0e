/*
 * Loads the syllable list from Resources in Awake and serves random words for a phoneme. The
 * nested classes mirror the JSON: a root with opciones, each phoneme with its words, and each word
 * with its texture, audio and syllables. Words are drawn with replacement, so a word can repeat.
 */
using System.Collections.Generic;
using UnityEngine;

public class SilabaJSON : MonoBehaviour
{
[System.Serializable]
public class Silaba
{
    public string silaba;
    public bool esFonema;
}

[System.Serializable]
public class Palabra
{
    public string palabra;
    public string textura;
    public string audio;
    public List<Silaba> silabas;
}

[System.Serializable]
public class Fonema
{
    public string fonema;
    public List<Palabra> palabras;
}

[System.Serializable]
public class Root
{
    public List<Fonema> opciones;
}

    /// <summary>
    /// Null until Awake has run.
    /// </summary>
    public Root data;

    void Awake()
    {
        // Carga el archivo JSON
        string jsonData = Resources.Load<TextAsset>("IdentificarSilabas/listaSilabas").ToString();

        // Convierte el texto del JSON a un objeto de tipo Root
        data = JsonUtility.FromJson<Root>(jsonData);
    }


    /// <summary>
    /// Returns an empty array when the phoneme is unknown, has no words, or cantidad is zero or
    /// less. Otherwise it returns exactly cantidad entries, so 3 draws from 2 words always repeat
    /// one.
    /// </summary>
    public Palabra[] GetRandomPalabras(int cantidad, string fonemaSeleccionado)
    {
        List<Palabra> palabras = new List<Palabra>();
        Fonema fonemaElegido = GetFonemaByFonema(fonemaSeleccionado);

        if (fonemaElegido != null)
        {
            List<Palabra> palabrasList = new List<Palabra>(fonemaElegido.palabras);
            if (palabrasList.Count > 0)
            {
                for (int i = 0; i < cantidad; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, palabrasList.Count);
                    palabras.Add(palabrasList[randomIndex]);
                }
            }
        }
        return palabras.ToArray();
    }

    /// <summary>
    /// A linear search that returns the first match, so a later entry with the same phoneme is
    /// never used.
    /// </summary>
    private Fonema GetFonemaByFonema(string fonemaSeleccionado)
    {
        // Busca y devuelve el primer fonema con el nombre deseado
        foreach (Fonema fonema in data.opciones)
        {
            if (fonema.fonema == fonemaSeleccionado)
            {
                return fonema;
            }
        }

        // Si no se encuentra el fonema, devuelve null
        return null;
    }


}
