/*
 * Runs a pick-the-right-picture activity. For the current word in the shared selection list, it
 * shows the name and fills every display with a picture chosen from a shuffled set of list
 * indices, forcing the current word's index into that set. ComprobarImagen compares the chosen
 * name with the shown word. A match advances posicion and rebuilds the displays, and a match on
 * the last word opens the end panel instead. Skip records the current and remaining words as
 * failed and opens the same panel. In individual mode the list is refilled with six words for the
 * stored phoneme, and Siguiente reloads this scene instead of following the activity order.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class ControladorSeleccionCorrecta : MonoBehaviour
{
    public GameObject[] imagesDisplays;  // Referencias a los displays de imágenes.
    public AudioSource audioDisplay;
    public TextMeshProUGUI textoAcertado;
    public TextMeshProUGUI palabra;

    /// <summary>
    /// Index of the current word, also used as the slider position; it is reset to 0 after the last
    /// word is answered.
    /// </summary>
    private int posicion;
    private GameObject textoAcertadoInstancia;
    public GameObject textoAcertadoPrefab;


    public Image imagenSlider;
    public Image imagenSliderHijo;
    float anchoImagenPrincipal;
    public int posicionTotal = 5;

    /// <summary>
    /// Refers to the manager's list object, so the individual-mode refill changes the shared list.
    /// </summary>
    private List<ControladorGeneradorOpciones.Palabra> stringListSeleccionCorrecta = new List<ControladorGeneradorOpciones.Palabra>();

    private List<string> palabrasFalladas = new List<string>();
    private List<string> actividadOrder = new List<string>();


    public bool actividadIndividual;

    // Start is called before the first frame update
    void Start()
    {
        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;

        anchoImagenPrincipal = imagenSlider.GetComponent<RectTransform>().rect.width;

        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            PlayerPrefs.SetString("fonema", "p");
        }

        // A missing display stops Start before any picture is loaded and disables this component.
        foreach (GameObject go in imagesDisplays)
        {
            if (go == null)
            {
                Debug.LogError("Error al asignar los displays de imagenes en el controlador.");
                enabled = false;
                return;
            }
        }

        FlujoPrincipal();

    }

    /// <summary>
    /// Set when the individual list is built, so Siguiente reloads this scene.
    /// </summary>
    private bool siguienteIndividual;

    public void FlujoPrincipal()
    {
        stringListSeleccionCorrecta = StringListManager.Instance.stringListSeleccionCorrecta;

        // actividadIndividual is cleared after the first refill so that later FlujoPrincipal
        // calls, made after each correct pick, keep the same six words.
        if (actividadIndividual)
        {
            stringListSeleccionCorrecta.Clear();
            stringListSeleccionCorrecta.AddRange(ControladorGeneradorOpciones.EleccionPalabras(PlayerPrefs.GetString("fonema"), 6, false));
            siguienteIndividual = true;
            actividadIndividual = false;
        }

        posicionTotal = stringListSeleccionCorrecta.Count;
        imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = "1/" + posicionTotal.ToString();
        PosicionSlider(posicion);

        textoAcertado.enabled = false;

        // Shuffles indices 0..displays-1, so the list must hold at least as many words as there
        // are displays. A word beyond them takes a random display, so its picture is always shown.
        int[] posiciones = new int[imagesDisplays.Length];
        RellenarPosiciones(posiciones);
        // Example with 4 displays and posicion 5: a shuffle such as {2,0,3,1} lacks 5, so one
        // random slot is replaced, giving for instance {2,5,3,1}.
        if (!posiciones.Contains(posicion)) posiciones[UnityEngine.Random.Range(0, posiciones.Length)] = posicion;

        palabra.text = stringListSeleccionCorrecta[posicion].nombre;

        palabra.color = Color.black;
        for (int i = 0; i < imagesDisplays.Length; i++)
        {
            // Display i shows word posiciones[i]. A missing texture stops the loop and disables
            // the component.
            Texture2D imageTexture = Resources.Load<Texture2D>(stringListSeleccionCorrecta[posiciones[i]].textura);
            if (imageTexture != null)
            {
                imagesDisplays[i].GetComponent<SpriteRenderer>().sprite = Sprite.Create(imageTexture, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
            }
            else
            {
                Debug.LogError("Error en en path de las imagenes.");
                enabled = false;
                return;
            }
        }
    }

    private void PosicionSlider(int posicion)
    {
        if (posicionTotal != 1)
        {
            float xPosicion = -anchoImagenPrincipal / 2 + posicion * (anchoImagenPrincipal / (posicionTotal - 1));

            imagenSliderHijo.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosicion, 0f);
            imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = (posicion + 1).ToString() + "/" + posicionTotal.ToString();
        }
    }

    public void ComprobarImagen(string nombreImagen)
    {
        textoAcertado.enabled = true;
        // Uses exact string equality with the shown word. A wrong pick only changes the label and
        // leaves posicion unchanged.
        if (nombreImagen.Equals(palabra.text))
        {
            textoAcertado.text = "Correcto";
            if (posicion == stringListSeleccionCorrecta.Count - 1)
            {
                posicion = 0;
                ActivacionTextoFin();
            }
            else
            {
                posicion++;
                FlujoPrincipal();
            }
        }
        else
        {
            textoAcertado.text = "Incorrecto";
        }
    }

    // Método para rellenar un vector con números aleatorios no repetidos
    private void RellenarPosiciones(int[] listaN)
    {
        // Draws numbers again until an unused one appears, so the array ends as a permutation of
        // 0..Length-1; repeats become more frequent as the set fills.
        HashSet<int> numerosGenerados = new HashSet<int>();

        for (int i = 0; i < listaN.Length; i++)
        {
            // The integer Random.Range excludes its upper bound, giving 0..Length-1.
            int numeroAleatorio = UnityEngine.Random.Range(0, listaN.Length);

            // Si el número no ha sido generado previamente, se agrega al vector y al conjunto
            if (!numerosGenerados.Contains(numeroAleatorio))
            {
                listaN[i] = numeroAleatorio;
                numerosGenerados.Add(numeroAleatorio);
            }
            else
            {
                // Si el número ya existe, regenerar el número en la posición actual
                i--;
            }
        }
    }

    public void ActivacionTextoFin()
    {

        if (textoAcertadoInstancia == null)
        {
            // Turns off the display colliders and the audio button's collider so no further picks
            // or playback happen under the panel.
            foreach (GameObject go in imagesDisplays)
            {
                go.GetComponent<BoxCollider2D>().enabled = false;
            }
            transform.Find("panelBotones").Find("BotonAudio").GetComponent<BoxCollider2D>().enabled = false;

            textoAcertadoInstancia = Instantiate(textoAcertadoPrefab);
            textoAcertadoInstancia.transform.SetParent(GetComponent<Transform>(), false);
            textoAcertadoInstancia.transform.Find("BotonSiguiente").gameObject.AddComponent<FuncionBotonSeleccionCorrecta>();
            textoAcertadoInstancia.GetComponentInChildren<FuncionBotonSeleccionCorrecta>().controladorSeleccionCorrecta = GetComponent<ControladorSeleccionCorrecta>();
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
        // Starts at posicion inclusive: with 6 words at posicion 4, words 4 and 5 are added as
        // failed.
        for(int i = posicion; i < stringListSeleccionCorrecta.Count; i++)
        {
            palabrasFalladas.Add(stringListSeleccionCorrecta[i].nombre);
        }
        ActivacionTextoFin();
    }

    public float ReproducirAudio()
    {
        // Plays the current word's clip through Funciones and returns that call's result.
        return Funciones.ReproducirAudio(Resources.Load<AudioClip>(stringListSeleccionCorrecta[posicion].audio), audioDisplay);
    }

    public void Siguiente()
    {
        // Follows the shared activity order unless this run was built in individual mode.
        if (!siguienteIndividual)
        {
            Funciones.Siguiente(actividadOrder);
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("2SeleccionCorrecta");
        }
    }
    public void Volver()
    {
        Funciones.Volver(actividadOrder);
    }
}
