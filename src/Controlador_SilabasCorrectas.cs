using System.Collections.Generic;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Syllable activity: the learner toggles the syllables that contain the phoneme. An answer counts
/// only if the marks match esFonema exactly.
/// </summary>
public class Controlador_SilabasCorrectas : MonoBehaviour
{
    List<ControladorGeneradorOpciones.Palabra> listaSilabasCorrectas = new List<ControladorGeneradorOpciones.Palabra>();
    public int posicionTotal = 5;
    public TextMeshProUGUI textoFonema;
    public GameObject textoAcertadoPrefab;
    private GameObject textoAcertadoInstancia;
    public GameObject textoAcierto;
    public AudioSource audioDisplay;
    public GameObject imageDisplay;
    public GameObject silabasPrefab;
    private bool[] listaPalabra;
    private GameObject[] silabasInstancias;
    public Sprite botonPulsado;
    public Sprite botonSinPulsar;
    [SerializeField] public Image imagenSlider;
    [SerializeField] public Image imagenSliderHijo;
    float anchoImagenPrincipal;
    List<string> actividadOrder = new List<string>();
    List<string> palabrasFalladas = new List<string>();
    public bool actividadIndividual;

    private SilabaJSON silabaJSON;
    private SilabaJSON.Palabra[] palabrasAleatorias;
    private int posicion;

    // Start is called before the first frame update
    void Start()
    {
        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            //Asignamos manualmente la p
            PlayerPrefs.SetString("fonema", "p");
        }
        textoFonema.text = PlayerPrefs.GetString("fonema");
        posicion = 0;
        FlujoPrincipal();
    }
    private void FlujoPrincipal()
    {
        listaSilabasCorrectas = StringListManager.Instance.stringListSilabasCorrectas;
        //Si se lanza de forma individual reseteamos la lista con 3 nuevas opciones, solo en la primera ronda
        if (actividadIndividual && posicion == 0)
        {
            listaSilabasCorrectas.Clear();
            //Para lanzar con todos los fonemas se debe poner null como string
            listaSilabasCorrectas.AddRange(ControladorGeneradorOpciones.EleccionPalabras(PlayerPrefs.GetString("fonema"), 3, false));
        }
        //Leemos el tamaño de la imagen del slider
        anchoImagenPrincipal = imagenSlider.GetComponent<RectTransform>().rect.width;

        //Obtenemos el tamaño de la lista de palabras
        posicionTotal = listaSilabasCorrectas.Count;
        imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = (posicion + 1) + "/" + posicionTotal;

        //Destruimos los paneles si se crearon
        if (silabasInstancias != null)
        {
            foreach (GameObject silaba in silabasInstancias)
            {
                Destroy(silaba);
            }
        }
        textoAcierto.SetActive(false);
        // The SilabaJSON component is added on the first round and kept for the next ones.
        if (silabaJSON == null) silabaJSON = gameObject.AddComponent<SilabaJSON>();

        //Instanciamos la imagen y la palabra
        Texture2D textura = Resources.Load<Texture2D>(listaSilabasCorrectas[posicion].textura);
        // The texture must be at least 500x500 or Sprite.Create fails; a null texture from a bad
        // path throws here.
        imageDisplay.GetComponent<SpriteRenderer>().sprite = Sprite.Create(textura, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
        //Almacenamos cuantas silabas teiene la palabra
        silabasInstancias = new GameObject[listaSilabasCorrectas[posicion].silabas.Count];

        //Creamos el array de booleanos en base a la cantidad de silabas que tiene, para cada una de ellas se markara false en caso de no ser la opcion correcta
        listaPalabra = new bool[listaSilabasCorrectas[posicion].silabas.Count];

        //Asignamos el componente con el que instanciaremos las silabas
        var panelBotones = transform.Find("panelImagen1").Find("panelBotones");

        //Añadimos el texto de arriba como la palabra completa pero sin separacion
        transform.Find("panelImagen1").Find("TextoPalabra").GetComponent<TextMeshProUGUI>().text = listaSilabasCorrectas[posicion].nombre;
        //Instanciamos panel de dos botones duplicando el prefab y los preparamos segun la palabra a mostrar
        for (int i = 0; i < listaSilabasCorrectas[posicion].silabas.Count; i++)
        {
            silabasInstancias[i] = Instantiate(silabasPrefab);
            var funcionBoton = silabasInstancias[i].transform.Find("BotonSilaba").gameObject.AddComponent<FuncionBoton_SilabasCorrectas>();
            funcionBoton.botonPulsado = botonPulsado;
            funcionBoton.botonSinPulsar = botonSinPulsar;
            funcionBoton.controladorSilabasCorrectas = GetComponent<Controlador_SilabasCorrectas>();
            silabasInstancias[i].transform.SetParent(panelBotones, false);
            silabasInstancias[i].transform.Find("TextoSilaba").GetComponent<MeshRenderer>().sortingOrder = 7;
            silabasInstancias[i].transform.Find("TextoSilaba").GetComponent<TextMeshPro>().text = listaSilabasCorrectas[posicion].silabas[i].silaba;
            // The text object is renamed to the whole word, likely so the button can report its
            // word to ActualizarBotones.
            silabasInstancias[i].transform.Find("TextoSilaba").name = listaSilabasCorrectas[posicion].nombre;
        }
        
    }

    /// <summary>
    /// Toggles every syllable whose text matches, so repeated syllables within one word flip
    /// together. The palabra argument is unused.
    /// </summary>
    public void ActualizarBotones(string palabra, string silaba)
    {
        for (int i = 0; i < listaSilabasCorrectas[posicion].silabas.Count; i++)
        {
            if (listaSilabasCorrectas[posicion].silabas[i].silaba.Equals(silaba))
            {
                listaPalabra[i] = !listaPalabra[i];
            }
        }
    }

    public void ComprobarRespuesta()
    {
        bool correcta = true;
        // Every syllable must match its esFonema flag; one wrong or missing mark fails the whole
        // answer.
        for (int i = 0; i < listaSilabasCorrectas[posicion].silabas.Count; i++)
        {
            if (listaSilabasCorrectas[posicion].silabas[i].esFonema != listaPalabra[i])
            {
                correcta = false;
                break;
            }
        }

        if (!correcta)
        {
            textoAcierto.SetActive(true);
            textoAcierto.GetComponent<TextMeshProUGUI>().text = "Selección incorrecta";
            Debug.Log("No se han marcado los fonemas correctos");
        }
        else {
            textoAcierto.SetActive(false);
            Reiniciar();
        }
    }

    private void PosicionSlider(int posicion)
    {
        if (posicionTotal != 1)
        {
            float anchoUnidad = anchoImagenPrincipal / (posicionTotal - 1);
            float nuevaPosicion = -anchoImagenPrincipal / 2f + posicion * anchoUnidad;
            imagenSliderHijo.GetComponent<RectTransform>().anchoredPosition = new Vector2(nuevaPosicion, 0f);
            imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = (posicion + 1) + "/" + posicionTotal;
        }
    }


    public void ActivacionTextoFin()
    {
        //Se crea el texto en caso de que todavia no este creado y en caso de que este creado significa que ha se esta accediendo al mismo por lo que se destruye
        if (textoAcertadoInstancia == null)
        {
            textoAcertadoInstancia = Instantiate(textoAcertadoPrefab);
            textoAcertadoInstancia.GetComponent<SpriteRenderer>().sortingOrder = 10;
            textoAcertadoInstancia.transform.Find("BotonSiguiente").GetComponent<SpriteRenderer>().sortingOrder = 11;
            textoAcertadoInstancia.transform.SetParent(GetComponent<Transform>(), false);
            var funcionBoton = textoAcertadoInstancia.transform.Find("BotonSiguiente").gameObject.AddComponent<FuncionBoton_SilabasCorrectas>();
            //Una vez activado el mensaje de final no se debe poder acceder a las instanciaciones
            transform.Find("BotonSkip").GetComponent<BoxCollider2D>().enabled = false;
            transform.Find("BotonComprobar").GetComponent<BoxCollider2D>().enabled = false;
            foreach (BoxCollider2D listaIncorrectos in transform.Find("panelImagen1").GetComponentsInChildren<BoxCollider2D>())
            {
                listaIncorrectos.enabled = false;
            }
            funcionBoton.controladorSilabasCorrectas = GetComponent<Controlador_SilabasCorrectas>();
            textoAcertadoInstancia.GetComponentInChildren<MeshRenderer>().sortingOrder = 25;

        }
        else
        {
            Destroy(textoAcertadoInstancia);
            textoAcertadoInstancia = null;
        }
    }

    public void Skip()
    {
        palabrasFalladas.Add(listaSilabasCorrectas[posicion].nombre);
        textoAcierto.SetActive(false);
        Reiniciar();
    }
    public float ReproducirAudio()
    {
        return Funciones.ReproducirAudio(Resources.Load<AudioClip>(listaSilabasCorrectas[posicion].audio), audioDisplay);
    }
    public void Reiniciar()
    {
        posicion++;
        // The end is fixed at 3 rounds, not the list size, so a longer list is cut short and a
        // shorter one indexes past its end.
        if (posicion == 3)
        {
            //Mostramos el mensaje final si ya no tenemos imagenes mas
            ActivacionTextoFin();
            return;
        }
        PosicionSlider(posicion);
        FlujoPrincipal();
    }

    public void Siguiente()
    {
        if (actividadIndividual == false)
        {
            Funciones.Siguiente(actividadOrder);
        }
        else
        {
            SceneManager.LoadScene("5ActividadSilabasCorrectas");
        }
    }
    public void Volver()
    {
        Funciones.Volver(actividadOrder);
    }
}
