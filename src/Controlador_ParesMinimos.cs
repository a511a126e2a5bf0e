/*
 * Runs a minimal-pairs round loop: each round shows the two words of one pair from
 * StringListManager in a random left/right order, the player marks one, and feedback comes from
 * swapped button sprites and success or error clips. Start sets defaults and calls FlujoPrincipal,
 * which lays out the pair at posicion; Marcar then ComprobarRespuesta judge the choice; Skip and
 * Reiniciar advance posicion and call FlujoPrincipal again until the list ends, when Siguiente
 * moves on. Wrong answers accumulate in intentos and unlock word labels, then audio buttons, as
 * hints.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Controlador_ParesMinimos : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the display the first mark button judges and index 1 the second; FlujoPrincipal
    /// and ReproducirAudio both rely on this order.
    /// </summary>
    public GameObject[] imagesDisplays;
    public AudioSource audioDisplay;
    List<FuncionesJSON.Direccion> imagesList = new List<FuncionesJSON.Direccion>();
    public TextMeshProUGUI textoFonema;
    public TextMeshProUGUI[] listaPalabras;
    public GameObject textoAcertadoPrefab;
    private GameObject textoAcertadoInstancia;
    private AudioClip[] audiosList;
    private int[] listaNumerosAleatorios;
    public GameObject textoFallo;
    bool flagListener = true;
    List<(ControladorGeneradorOpciones.Palabra, ControladorGeneradorOpciones.Palabra)> listaParesMinimos = new List<(ControladorGeneradorOpciones.Palabra, ControladorGeneradorOpciones.Palabra)>();
    /// <summary>
    /// These sprites double as answer state: ComprobarRespuesta decides by comparing each mark
    /// button's current sprite reference with botonPulsado and botonFallo.
    /// </summary>
    public Sprite botonPulsado;
    public Sprite botonSinPulsar;
    public Sprite botonFallo;
    public GameObject botonMarcado1;
    public GameObject botonMarcado2;
    public GameObject texto1;
    public GameObject texto2;
    public GameObject audio1;
    public GameObject audio2;
    public int posicionTotal = 5;
    /// <summary>
    /// Index of the current pair in listaParesMinimos; set to 0 in Start and raised by one in
    /// Reiniciar.
    /// </summary>
    private int posicion;
    /// <summary>
    /// True puts Item1 on display 0 and Item2 on display 1; false swaps them. Drawn again for every
    /// pair.
    /// </summary>
    bool randomPosicion;
    [SerializeField] public Image imagenSlider;
    [SerializeField] public Image imagenSliderHijo;
    float anchoImagenPrincipal;
    List<string> actividadOrder = new List<string>();
    List<string> palabrasFalladas = new List<string>();
    public bool actividadIndividual = false;
    bool siguienteIndividual = false;
    /// <summary>
    /// Wrong answers for the whole scene, since nothing in this class resets it; 1 reveals the word
    /// labels and 2 the audio buttons.
    /// </summary>
    int intentos;

    // Start is called before the first frame update
    void Start()
    {
        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;
        // With no phoneme stored in PlayerPrefs, "p" is written so the label and the
        // individual-mode call have a value.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            //Asignamos manualmente la p
            PlayerPrefs.SetString("fonema", "p");
        }
        posicion = 0;
        textoFonema.text = PlayerPrefs.GetString("fonema");
        // Labels and audio buttons start hidden and are shown only as hints by ComprobarRespuesta.
        texto1.SetActive(false);
        texto2.SetActive(false);
        audio1.SetActive(false);
        audio2.SetActive(false);
        FlujoPrincipal();
    }

    private void FlujoPrincipal()
    {
        // Each round re-enables both mark buttons and Skip and keeps Comprobar disabled until an
        // answer is judged.
        botonMarcado1.GetComponent<BoxCollider2D>().enabled = true;
        botonMarcado2.GetComponent<BoxCollider2D>().enabled = true;
        transform.Find("BotonComprobar").GetComponent<BoxCollider2D>().enabled = false;
        transform.Find("BotonSkip").GetComponent<BoxCollider2D>().enabled = true;
        listaParesMinimos = StringListManager.Instance.stringListParesMinimos;
        // In individual mode the list is cleared and OpcionParesMinimos is called with the stored
        // phoneme and 3; the flag is then dropped so later rounds keep that list, and
        // siguienteIndividual makes Siguiente reload this scene.
        if (actividadIndividual)
        {
            listaParesMinimos.Clear();
            ControladorGeneradorOpciones.OpcionParesMinimos(PlayerPrefs.GetString("fonema"), 3);
            siguienteIndividual = true;
            actividadIndividual = false;
            Debug.Log(listaParesMinimos.Count);
        }
        //Leemos el tamaño de la imagen del slider
        anchoImagenPrincipal = imagenSlider.GetComponent<RectTransform>().rect.width;

        //Obtenemos el tamaño de la lista de pares minimos
        posicionTotal = listaParesMinimos.Count;
        // Written as "1/N" on every call; the PosicionSlider call below overwrites it with the
        // real position unless N is 1.
        imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = 1 + "/" + posicionTotal;

        //Activamos los collider para poder seleccionar las imagenes
        foreach (GameObject image in imagesDisplays)
        {
            image.GetComponent<BoxCollider2D>().enabled = true;
        }

        FuncionesJSON.SetFlagTrue();
        //Comprobamos si se han asignado las dos imagenes en el Inspector
        foreach (var display in imagesDisplays)
        {
            // Any unassigned display disables the component and stops the layout.
            if (display == null)
            {
                Debug.LogError("Error al asignar las imagenes en el controlador.");
                enabled = false;
                return;
            }
        }
        //Se define una posicion de forma aleatoria para mostrar las palabras
        //El 0 sera para la primera posicion y el 1 para la segunda posicion
        randomPosicion = UnityEngine.Random.Range(0, 2) == 0;
        // Both textures load from Resources by each word's textura path; if either is missing the
        // component disables itself below.
        Texture2D texturaImagen1 = Resources.Load<Texture2D>(listaParesMinimos[posicion].Item1.textura);
        Texture2D texturaImagen2 = Resources.Load<Texture2D>(listaParesMinimos[posicion].Item2.textura);
        if (texturaImagen1 != null && texturaImagen2 != null)
        {
            if (randomPosicion)
            {
                // Sprite.Create cuts a fixed 500 by 500 rect from the texture's origin with a
                // centred pivot, so the textures must be at least that size; each label shows the
                // texture's asset name.
                imagesDisplays[0].GetComponent<SpriteRenderer>().sprite = Sprite.Create(texturaImagen1, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
                listaPalabras[0].text = texturaImagen1.name;
                imagesDisplays[1].GetComponent<SpriteRenderer>().sprite = Sprite.Create(texturaImagen2, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
                listaPalabras[1].text = texturaImagen2.name;
            }
            else
            {
                imagesDisplays[1].GetComponent<SpriteRenderer>().sprite = Sprite.Create(texturaImagen1, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
                listaPalabras[1].text = texturaImagen1.name;
                imagesDisplays[0].GetComponent<SpriteRenderer>().sprite = Sprite.Create(texturaImagen2, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
                listaPalabras[0].text = texturaImagen2.name;
            }

        }
        else
        {
            Debug.LogError("Error en en path de las imagenes.");
            enabled = false;
            return;
        }
        // Both buttons return to the unpressed sprite so ComprobarRespuesta sees no leftover
        // answer from the previous pair.
        botonMarcado1.GetComponent<SpriteRenderer>().sprite = botonSinPulsar;
        botonMarcado2.GetComponent<SpriteRenderer>().sprite = botonSinPulsar;
        PosicionSlider(posicion);
        textoFallo.SetActive(false);
        return;
    }

    /// <summary>
    /// primerBoton true means the left button was pressed. Item1 counts as the correct word: the
    /// pressed button turns green only when its display holds Item1's texture.
    /// </summary>
    public void Marcar(bool primerBoton)
    {
        if (primerBoton)
        {
            // The check compares display 0's texture asset name with Item1.nombre, so it relies on
            // that name equalling the word's nombre.
            if (imagesDisplays[0].GetComponent<SpriteRenderer>().sprite.texture.name.Equals(listaParesMinimos[posicion].Item1.nombre))
            {
                botonMarcado1.GetComponent<SpriteRenderer>().sprite = botonPulsado;
            }
            else
            {
                botonMarcado1.GetComponent<SpriteRenderer>().sprite = botonFallo;
            }
        }
        else
        {
            if (imagesDisplays[0].GetComponent<SpriteRenderer>().sprite.texture.name.Equals(listaParesMinimos[posicion].Item1.nombre))
            {
                botonMarcado2.GetComponent<SpriteRenderer>().sprite = botonFallo;
            }
            else
            {
                botonMarcado2.GetComponent<SpriteRenderer>().sprite = botonPulsado;
            }
        }
        // Disabling both buttons allows one answer per pair; FlujoPrincipal re-enables them for
        // the next one.
        botonMarcado1.GetComponent<BoxCollider2D>().enabled = false;
        botonMarcado2.GetComponent<BoxCollider2D>().enabled = false;
        ComprobarRespuesta();
    }

    public void ComprobarRespuesta()
    {
        // Either button on botonPulsado counts as correct: the success clip plays and Skip is
        // disabled.
        if (botonMarcado1.GetComponent<SpriteRenderer>().sprite == botonPulsado || botonMarcado2.GetComponent<SpriteRenderer>().sprite == botonPulsado)
        {
            Debug.Log("Correcto");
            textoFallo.SetActive(false);
            Funciones.ReproducirAudio(Resources.Load<AudioClip>("DiscriminacionFonema/acierto"), audioDisplay);
            transform.Find("BotonSkip").GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (botonMarcado1.GetComponent<SpriteRenderer>().sprite == botonFallo || botonMarcado2.GetComponent<SpriteRenderer>().sprite == botonFallo)
        {
            Debug.Log("Incorrecto");
            textoFallo.SetActive(true);
            textoFallo.GetComponentInChildren<TextMeshProUGUI>().text = "Selección incorrecta";
            Funciones.ReproducirAudio(Resources.Load<AudioClip>("DiscriminacionFonema/error"), audioDisplay);
            transform.Find("BotonSkip").GetComponent<BoxCollider2D>().enabled = false;
            // The hint checks below use exact values, so from the third wrong answer on nothing
            // new is shown, and revealed hints stay active.
            intentos++;
        }
        if (intentos == 1)
        {
            texto1.SetActive(true);
            texto2.SetActive(true);
        }
        else if (intentos == 2)
        {
            audio1.SetActive(true);
            audio2.SetActive(true);
        }
        // Comprobar is enabled after any judgement, right or wrong.
        transform.Find("BotonComprobar").GetComponent<BoxCollider2D>().enabled = true;

    }

    private void PosicionSlider(int posicion)
    {
        // Positions spread evenly from the left edge to the right. Example: width 300 and 4 pairs
        // give a unit of 100, so positions 0 to 3 land at -150, -50, 50 and 150. With one pair the
        // division by zero is avoided and the marker stays put.
        if (posicionTotal != 1)
        {
            float anchoUnidad = anchoImagenPrincipal / (posicionTotal - 1);
            float nuevaPosicion = -anchoImagenPrincipal / 2f + posicion * anchoUnidad;
            imagenSliderHijo.GetComponent<RectTransform>().anchoredPosition = new Vector2(nuevaPosicion, 0f);
            imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = (posicion + 1) + "/" + posicionTotal;
        }
    }

    public void Skip()
    {
        // The skipped pair is recorded by Item1's nombre in palabrasFalladas before play advances.
        palabrasFalladas.Add(listaParesMinimos[posicion].Item1.nombre);
        Reiniciar();
    }
    public void ActivacionTextoFin()
    {
        // First call instantiates the panel under this object, wires a FuncionBoton_ParesMinimos
        // on its BotonSiguiente back to this controller, draws its text at sorting order 25 and
        // disables Comprobar, Skip and both audio buttons; the next call destroys the panel.
        if (textoAcertadoInstancia == null)
        {
            textoAcertadoInstancia = Instantiate(textoAcertadoPrefab);
            textoAcertadoInstancia.transform.SetParent(GetComponent<Transform>(), false);
            textoAcertadoInstancia.transform.Find("BotonSiguiente").gameObject.AddComponent<FuncionBoton_ParesMinimos>();
            textoAcertadoInstancia.GetComponentInChildren<FuncionBoton_ParesMinimos>().controladorParesMinimos = GetComponent<Controlador_ParesMinimos>();
            textoAcertadoInstancia.GetComponentInChildren<MeshRenderer>().sortingOrder = 25;
            transform.Find("BotonComprobar").GetComponent<BoxCollider2D>().enabled = false;
            transform.Find("BotonSkip").GetComponent<BoxCollider2D>().enabled = false;
            transform.Find("Imagenes").Find("panelImagen1").Find("BotonAudio1").GetComponent<BoxCollider2D>().enabled = false;
            transform.Find("Imagenes").Find("panelImagen2").Find("BotonAudio2").GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            Destroy(textoAcertadoInstancia);
            textoAcertadoInstancia = null;
        }
    }
    public float ReproducirAudio(int num)
    {
        // num 0 plays the word on display 0 and any other value the word on display 1: when
        // randomPosicion is false display 0 holds Item2, so num 0 plays Item2.audio. The float
        // comes straight from Funciones.ReproducirAudio.
        if(num == 0) {
            if (randomPosicion)
            {
                return Funciones.ReproducirAudio(Resources.Load<AudioClip>(listaParesMinimos[posicion].Item1.audio), audioDisplay);
            }
            else
            {
                return Funciones.ReproducirAudio(Resources.Load<AudioClip>(listaParesMinimos[posicion].Item2.audio), audioDisplay);
            }
        }
        else
        {
            if (randomPosicion)
            {
                return Funciones.ReproducirAudio(Resources.Load<AudioClip>(listaParesMinimos[posicion].Item2.audio), audioDisplay);
            }
            else
            {
                return Funciones.ReproducirAudio(Resources.Load<AudioClip>(listaParesMinimos[posicion].Item1.audio), audioDisplay);
            }
        }
    }

    public void Reiniciar()
    {
        // With 3 pairs, the third advance makes posicion 3, equal to the count, so Siguiente runs
        // instead of indexing past the list.
        posicion++;
        if (posicion == listaParesMinimos.Count)
        {
            //Cargamos la siguiente actividad si ya no tenemos imagenes mas
            Siguiente();
            return;
        }
        PosicionSlider(posicion);
        FlujoPrincipal();
    }

    public void Siguiente()
    {
        // siguienteIndividual is set only in individual mode, where finishing reloads this
        // activity's scene instead of following actividadOrder.
        if (siguienteIndividual == false)
        {
            Funciones.Siguiente(actividadOrder);
        }
        else
        {
            SceneManager.LoadScene("6ActividadParesMinimos");
        }
    }
    public void Volver()
    {
        Funciones.Volver(actividadOrder);
    }
}
