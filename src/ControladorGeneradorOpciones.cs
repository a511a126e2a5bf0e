/*
 * Builds, once per game, the word lists and activity order for the phoneme stored in PlayerPrefs
 * under "fonema", reading words from JSON text assets in Resources and keeping the results in the
 * StringListManager singleton so they outlive scene loads. Inicializacion regenerates everything
 * only when the static dataInitialized flag is false or the phoneme changed. It fills the
 * discrimination lists first, then the per-activity picks, then the minimal pairs, and the static
 * palabrasUsadas list makes later picks skip earlier words. Reordenar shuffles the activity scene
 * names, and CargaActividades or IniciarActividades rebuild that order and load a scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;



public class ControladorGeneradorOpciones : MonoBehaviour
{
    /// <summary>
    /// Names of words already handed out in the current game. It is static, so it survives scene
    /// loads; it is cleared only when Inicializacion regenerates the data, and EleccionPalabras
    /// consults it when excluirUsadas is true.
    /// </summary>
    private static List<string> palabrasUsadas = new List<string>();
    
    // Listas para almacenar las opciones generadas o cargadas
    private static List<Palabra> listaSeleccionCorrecta = new List<Palabra>();

    private static List<Palabra> listaFonemaCorrectas = new List<Palabra>();
    private static List<Palabra> listaFonemaIncorrectas = new List<Palabra>();
    private List<Palabra> listaRepetirPalabra = new List<Palabra>();
    private List<Palabra> listaFonemaParejas  = new List<Palabra>();
    private List<Palabra> listaSilabasCorrectas = new List<Palabra>();
    /// <summary>
    /// Each entry holds the correct and incorrect word of one minimal pair; either side is null
    /// when BuscarPalabraPorNombre finds no word with that name.
    /// </summary>
    private static List<(Palabra correcta, Palabra incorrecta)> listaParesMinimos = new List<(Palabra correcta, Palabra incorrecta)>();
    
    private List<string> actividadOrden = new List<string>();
    private List<string> palabrasFalladas = new List<string>();
    
    /// <summary>
    /// The serializable classes below mirror the JSON text assets. JsonUtility matches fields by
    /// name, so a renamed field silently stays at its default instead of loading.
    /// </summary>
    [System.Serializable]
    public class ParesMinimos
    {
        public string correcta;
        public string incorrecta;
    }

    [System.Serializable]
    public class ListaParesMinimos
    {
        public string fonema;
        public ParesMinimos paresMinimos;
    }
    
    [System.Serializable]
    public class Grupo
    {
        public List<ListaParesMinimos> listaParesMinimos;
    }
    
    [System.Serializable]
    public class Silaba
    {
        public string silaba;
        public bool esFonema;
    }
    
    [System.Serializable]
    public class Palabra
    {
        public string nombre;
        public string textura;
        public string audio;
        public List<Silaba> silabas;
    }

    [System.Serializable]
    public class Opcion
    {
        public string fonema;
        public List<Palabra> palabras;
    }
    
    [System.Serializable]
    public class OpcionesData
    {
        public List<Opcion> opciones;
    }

    [System.Serializable]
    public class PalabrasPorFonema
    {
        public List<string> palabras1;
        public List<string> palabras2;
    }

    [System.Serializable]
    public class Agrupacion
    {
        public string fonema;
        public PalabrasPorFonema palabrasPorFonema;
    }

    [System.Serializable]
    public class Data
    {
        public List<Agrupacion> agrupaciones;
    }

    /// <summary>
    /// These are the scene names loaded by IniciarActividades; Reordenar shuffles this list in
    /// place and returns it, so its order changes on every call.
    /// </summary>
    [SerializeField] private List<string> actividades = new List<string>()
    {
        "1RepetirPalabra", "2SeleccionCorrecta", "3ActividadDiscriminacionFonema", "4ActividadParejas",
        "5ActividadSilabasCorrectas","6ActividadParesMinimos", 
    };


    //Activar esto para que solo se genere un string para las actividades y que de esa forma al elegir un fonema
    //solo te dejara hacer una actividad en concreto
    [SerializeField] public bool rellenarConUnSoloString;
    /// <summary>
    /// This is the only scene placed in the order when rellenarConUnSoloString is set.
    /// </summary>
    private string debugModeActividad = "EleccionActividad";

    private void Start()
    {
        Inicializacion();
    }

    public void Inicializacion()
    {
        // Eleccion inicial de fonema y barajado inicial de actividades
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            PlayerPrefs.SetString("fonema", "p");
        }

        // Data built for a different phoneme is discarded by clearing the flag, so the block below
        // regenerates everything for the new one.
        if (StringListManager.Instance.fonemaPartida.Equals(PlayerPrefs.GetString("fonema")) == false)
        {
            StringListManager.dataInitialized = false;
        }

        // The lists below are cleared and refilled in place, so the new words end up in the
        // collections obtained from StringListManager here.
        listaRepetirPalabra = StringListManager.Instance.stringListRepetirPalabra;
        listaSeleccionCorrecta = StringListManager.Instance.stringListSeleccionCorrecta;
        listaFonemaParejas = StringListManager.Instance.stringListParejas;
        listaSilabasCorrectas = StringListManager.Instance.stringListSilabasCorrectas;
        actividadOrden = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;

        if (!StringListManager.dataInitialized)
        {
            palabrasUsadas.Clear();
            
            listaRepetirPalabra.Clear();
            listaFonemaParejas.Clear();
            listaSeleccionCorrecta.Clear();
            listaSilabasCorrectas.Clear();
            listaParesMinimos.Clear();
            palabrasFalladas.Clear();

            actividadOrden.Clear();

            // Order matters: each call appends its picks to palabrasUsadas, and every
            // EleccionPalabras call below excludes used words. With a phoneme offering 20 words
            // and 6 taken by discrimination, parejas picks 4 of the other 14, sílabas 3 of the
            // remaining 10, selección 6 of 7, and repetir gets only 1. Fewer candidates than
            // requested simply yields a shorter list.
            OpcionDiscriminacionFonema(PlayerPrefs.GetString("fonema"));

            listaFonemaParejas.AddRange(EleccionPalabras(PlayerPrefs.GetString("fonema"), 4, true));
            listaSilabasCorrectas.AddRange(EleccionPalabras(PlayerPrefs.GetString("fonema"), 3, true));
            listaSeleccionCorrecta.AddRange(EleccionPalabras(PlayerPrefs.GetString("fonema"), 6, true));
            listaRepetirPalabra.AddRange(EleccionPalabras(PlayerPrefs.GetString("fonema"), 3, true));

            // Minimal pairs come from their own JSON and do not consult palabrasUsadas, so a pair
            // word can repeat one chosen above; the pair names are still added to it afterwards.
            OpcionParesMinimos(PlayerPrefs.GetString("fonema"), 3);

            foreach (var par in listaParesMinimos)
            {
                Debug.Log(par.Item1.nombre + " " +  par.Item2.nombre);
            }

            // The game id names the recordings folder, on the 24-hour clock.
            StringListManager.Instance.idPartida = System.DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
            Debug.Log(StringListManager.Instance.idPartida);

            // The game id is set before the order is built; ReconocedorKeywords uses it as the
            // name of the recordings folder.
            actividadOrden.AddRange(Reordenar());

            StringListManager.Instance.fonemaPartida = PlayerPrefs.GetString("fonema");
            // The flag is set last, so the lists are rebuilt again if anything above throws before
            // this point.
            StringListManager.dataInitialized = true;
        }
    }


    public static void OpcionParesMinimos(string fonema, int cantidadOpciones)
    {
        listaParesMinimos = StringListManager.Instance.stringListParesMinimos;
        listaParesMinimos.Clear();
        
        // Only entries whose fonema equals the argument are kept, and each kept entry yields at
        // most one pair.
        List<ListaParesMinimos> opcionesFiltradas = JsonUtility.FromJson<Grupo>(Resources.Load<TextAsset>("DiscriminacionFonema/listaOpcionesParesMinimos").ToString()).listaParesMinimos.Where(opcion => opcion.fonema == fonema).ToList();

        if (opcionesFiltradas.Count == 0)
        {
            Debug.LogWarning("En opcionParesMinimos no se encontró ninguna opción con el fonema: " + fonema);
            return;
        }

        // This samples without repetition, because a chosen index is removed from
        // availableIndices. With 5 filtered entries and cantidadOpciones 3, three distinct entries
        // are picked; with 2 entries, the loop stops after 2.
        List<int> availableIndices = new List<int>();
        for (int i = 0; i < opcionesFiltradas.Count; i++)
        {
            availableIndices.Add(i);
        }

        for (int e = 0; e < cantidadOpciones && availableIndices.Count > 0; e++)
        {
            int randomIndex = Random.Range(0, availableIndices.Count);
            int selectedIndex = availableIndices[randomIndex];
            
            availableIndices.RemoveAt(randomIndex);

            ListaParesMinimos opcionSeleccionada = opcionesFiltradas[selectedIndex];
            
            Debug.Log(opcionSeleccionada.paresMinimos.correcta + " " + opcionSeleccionada.paresMinimos.incorrecta);
            listaParesMinimos.Add((BuscarPalabraPorNombre(opcionSeleccionada.paresMinimos.correcta), BuscarPalabraPorNombre(opcionSeleccionada.paresMinimos.incorrecta)));
            
            palabrasUsadas.Add(opcionSeleccionada.paresMinimos.correcta);
            palabrasUsadas.Add(opcionSeleccionada.paresMinimos.incorrecta);
            
        }
    }
    
    // Función para inicializar una opcion en concreto
    public static void OpcionDiscriminacionFonema(string fonema)
    {
        // Both lists are cleared on each call, so they hold only the grouping picked below.
        listaFonemaCorrectas = StringListManager.Instance.stringListDiscriminacionFonemaCorrectas;
        listaFonemaIncorrectas = StringListManager.Instance.stringListDiscriminacionFonemaIncorrectas;
        listaFonemaCorrectas.Clear();
        listaFonemaIncorrectas.Clear();
        List<Agrupacion> opcionesFiltradas = JsonUtility.FromJson<Data>(Resources.Load<TextAsset>("DiscriminacionFonema/listaOpcionesDiscriminacionFonema").ToString()).agrupaciones.Where(opcion => opcion.fonema == fonema).ToList();

        if (opcionesFiltradas.Count == 0)
        {
            Debug.LogWarning("No se encontró ninguna opción con el fonema: " + fonema);
            return;
        }

        // One grouping is chosen at random; all of its palabras1 become correct answers and all of
        // its palabras2 become incorrect ones.
        Agrupacion opcionSeleccionada = opcionesFiltradas[Random.Range(0, opcionesFiltradas.Count)];

        foreach (var palabra1 in opcionSeleccionada.palabrasPorFonema.palabras1)
        {
            Palabra palabra = BuscarPalabraPorNombre(palabra1);
            listaFonemaCorrectas.Add(palabra);
            palabrasUsadas.Add(palabra.nombre);
        }

        foreach (var palabra2 in opcionSeleccionada.palabrasPorFonema.palabras2)
        {
            Palabra palabra = BuscarPalabraPorNombre(palabra2);
            listaFonemaIncorrectas.Add(palabra);
            palabrasUsadas.Add(palabra.nombre);
        }
    }

    static Palabra BuscarPalabraPorNombre(string palabra)
    {
        // The word file is parsed again on every lookup, and the first word with this exact name
        // is returned whatever its fonema; the result is null when nothing matches.
        OpcionesData data = JsonUtility.FromJson<OpcionesData>(Resources.Load<TextAsset>("DiscriminacionFonema/listaPalabras").ToString());

        if (data != null)
        {
            foreach (Opcion opcion in data.opciones)
            {
                Palabra foundPalabra = opcion.palabras.Find(p => p.nombre == palabra);
                if (foundPalabra != null)
                {
                    return foundPalabra;
                }
            }
        }
        else
        {
            Debug.LogError("Error: JSON data not loaded.");
        }
        
        return null;
    }
    
    

    public List<string> Reordenar()
    {
        if (rellenarConUnSoloString == false)
        {
            // This is a Fisher-Yates shuffle: each step swaps position n with a random k in 0..n.
            // For 6 activities, n runs from 5 down to 1, giving each of the 720 orders an equal
            // chance when the generator is uniform.
            System.Random rng = new System.Random(System.Guid.NewGuid().GetHashCode());
            int n = actividades.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                string value = actividades[k];
                actividades[k] = actividades[n];
                actividades[n] = value;
            }
        }
        else // Versión no random
        {
            // This replaces the contents of actividades itself, not only the returned order.
            actividades.Clear();
            actividades.Add(debugModeActividad);
        }
        
        return actividades;
    }

    public static List<Palabra> EleccionPalabras(string fonema, int cantidad, bool excluirUsadas)
    {
        OpcionesData data = JsonUtility.FromJson<OpcionesData>(Resources.Load<TextAsset>("DiscriminacionFonema/listaPalabras").ToString());
        List<Palabra> opcionSeleccionada = new List<Palabra>();
        if (data != null)
        {
            List<Palabra> candidatas;
            if (excluirUsadas == true)
            {
                // With excluirUsadas set, words already used in this game are skipped.
                candidatas = data.opciones.Where(opcion => opcion.fonema == fonema).SelectMany(opcion => opcion.palabras).Where(palabra => !palabrasUsadas.Contains(palabra.nombre)).ToList();
            }
            else
            {
                candidatas = data.opciones.Where(opcion => opcion.fonema == fonema).SelectMany(opcion => opcion.palabras).ToList();
            }
            
            // Sorting by Random.value shuffles the candidates, and Take returns fewer than
            // cantidad when there are not enough.
            opcionSeleccionada = candidatas.OrderBy(x => Random.value).Take(cantidad).ToList();

            // Chosen words are marked used even when excluirUsadas is false.
            palabrasUsadas.AddRange(opcionSeleccionada.Select(p => p.nombre));

            
            return opcionSeleccionada;
        }
        else
        {
            Debug.LogError("Error: JSON data not loaded.");
            return null;
        }
    }

    // Operaciones para cargar directamente el personalizar y para iniciar la partida, tienen que reordenar
    public void CargaActividades()
    {
        // The flag is set before Reordenar so the order holds just the selection scene, which is
        // then loaded.
        rellenarConUnSoloString = true;
        actividadOrden.Clear();
        actividadOrden.AddRange(Reordenar());
        SceneManager.LoadScene("EleccionActividad");
    }

    public void IniciarActividades()
    {
        rellenarConUnSoloString = false;
        actividadOrden.Clear();
        actividadOrden.AddRange(Reordenar());
        // The first scene of the shuffled order starts the sequence.
        SceneManager.LoadScene(actividadOrden[0]);
    }
}
