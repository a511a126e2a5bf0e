/*
 * Holds shared game data that persists across scene loads: word lists grouped by activity, the
 * activity order, failed words, minimal-pair tuples, and a game id and phoneme. Other code reaches
 * the lists through Instance, and Awake keeps only the first copy alive.
 */
using System.Collections.Generic;
using UnityEngine;
using static ControladorGeneradorOpciones;

public class StringListManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake by the first instance to wake, so it reads null until then.
    /// </summary>
    public static StringListManager Instance { get; private set; }
    public List<string> actividadOrder = new List<string>();
    public List<string> palabrasFalladas = new List<string>();

    public List<Palabra> stringListRepetirPalabra = new List<Palabra>();
    public List<Palabra> stringListSeleccionCorrecta = new List<Palabra>();

    public List<Palabra> stringListDiscriminacionFonemaCorrectas = new List<Palabra>();
    public List<Palabra> stringListDiscriminacionFonemaIncorrectas = new List<Palabra>();

    public List<Palabra> stringListParejas = new List<Palabra>();

    public List<Palabra> stringListSilabasCorrectas = new List<Palabra>();


    /// <summary>
    /// Each entry keeps two Palabra values together as one tuple.
    /// </summary>
    public List<(Palabra, Palabra)> stringListParesMinimos = new List<(Palabra, Palabra)>();

    /// <summary>
    /// Static, so its value is shared by every instance and is not reset when a duplicate is
    /// destroyed.
    /// </summary>
    public static bool dataInitialized = false;

    public string idPartida;
    public string fonemaPartida;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject); // Optional, keeps it persistent across scenes
        }
        else
        {
            // Destroys the whole GameObject, not just this component, so the first instance and
            // its lists stay in use.
            Destroy(gameObject); // Ensure only one instance exists
        }
    }
}
