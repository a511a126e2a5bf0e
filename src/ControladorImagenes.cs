/*
 * Runs a word-repetition activity. It takes the shared word list from StringListManager, or in
 * individual mode refills it with three words for the stored phoneme, then shows one picture and
 * name at a time and moves around the list in a circle. Listening is handed to
 * ReconocedorDictation or ReconocedorKeywords, depending on dictation. Their static
 * PalabraAcertada events mark the current word correct, while Skip marks it skipped and adds it to
 * the shared failed-word list. Per-word state lives in imagenesAcertadas, and once no entry is
 * left at 0 the end panel is built, whose next button is linked back to this controller.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Windows.Speech; // Necesario para el reconocimiento de voz

public class ControladorImagenes : MonoBehaviour
{
    /// <summary>
    /// Outcome for each word, parallel to listaRepetirPalabra: 0 pending, 1 recognised
    /// (PalabraDetectada), 2 skipped (Skip). It is sized in Initialize once the list is final.
    /// </summary>
    public int[] imagenesAcertadas;

    public TextMeshProUGUI nombreImagen;
    public RawImage imageDisplay; // Referencia al objeto RawImage
    public AudioSource audioDisplay;
    public TextMeshProUGUI textoAcertado;
    /// <summary>
    /// Index shared by listaRepetirPalabra and imagenesAcertadas; the navigation methods keep it
    /// within 0..Count-1.
    /// </summary>
    private int currentImageIndex = 0; // Índice de la imagen actual
    private string keywordToDetect = "";  // La palabra clave que queremos detectar.
    private KeywordRecognizer keywordRecognizer;  // Reconocedor de palabras clave


    public Image imagenSlider;
    public Image imagenSliderHijo;
    /// <summary>
    /// Width of the slider track, read once in Initialize and used by PosicionSlider to place the
    /// marker.
    /// </summary>
    float anchoImagenPrincipal;
    /// <summary>
    /// Overwritten in Initialize with the number of words, so the inspector value does not last.
    /// </summary>
    public int posicionTotal = 5;

    public VistaBotones vistaBotones;

    public ReconocedorKeywords reconocedorKeywords;
    public ReconocedorDictation reconocedorDictation;
    public bool dictation;
    private GameObject textoAcertadoInstancia;
    public GameObject textoAcertadoPrefab;

    /// <summary>
    /// After Initialize this is the same list object StringListManager holds, so clearing and
    /// refilling it in individual mode changes the shared list too.
    /// </summary>
    private List<ControladorGeneradorOpciones.Palabra> listaRepetirPalabra = new List<ControladorGeneradorOpciones.Palabra>();

    /// <summary>
    /// Shares the list object with StringListManager.palabrasFalladas, so skipped words added here
    /// can be read through the manager.
    /// </summary>
    private List<string> palabrasFalladas = new List<string>();
    private List<string> actividadOrder = new List<string>();

    public bool actividadIndividual;

    public int GetCurrentImageIndex()
    {
        return currentImageIndex;
    }

    // Método para establecer el valor de currentImageIndex
    public void SetCurrentImageIndex(int index)
    {
        currentImageIndex = index;
    }

    public List<ControladorGeneradorOpciones.Palabra> GetListaRepetirPalabra()
    {
        return listaRepetirPalabra;
    }

    // Método para establecer el valor de listaRepetirPalabra
    public void SetListaRepetirPalabra(List<ControladorGeneradorOpciones.Palabra> lista)
    {
        listaRepetirPalabra = lista;
    }

    public void SetActividadOrder(List<string> actividadOrder)
    {
        this.actividadOrder = actividadOrder;
    }

    public void SetPalabrasFalladas(List<string> palabrasFalladas)
    {
        this.palabrasFalladas = palabrasFalladas;
    }

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        // These assignments share the manager's list objects rather than copying them.
        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;
        listaRepetirPalabra = StringListManager.Instance.stringListRepetirPalabra;

        if (actividadIndividual)
        {
            listaRepetirPalabra.Clear();
            listaRepetirPalabra.AddRange(ControladorGeneradorOpciones.EleccionPalabras(PlayerPrefs.GetString("fonema"), 3, false));

        }

        // Created after the list is final, so every entry starts at 0 (pending).
        imagenesAcertadas = new int[listaRepetirPalabra.Count];

        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            PlayerPrefs.SetString("fonema", "p");
        }

        string pathImages = "Fonemas/" + PlayerPrefs.GetString("fonema") + "/Imagenes";

        if (imageDisplay == null)
        {
            Debug.LogError("No se ha asignado un objeto RawImage.");
            enabled = false;
            return;
        }
        else
        {
            // The first word is loaded here directly rather than through ShowImage, so
            // currentImageIndex stays at its initial 0.
            Texture2D imageTexture = Resources.Load<Texture2D>(listaRepetirPalabra[0].textura);
            Sprite sprite = Sprite.Create(imageTexture, new Rect(0, 0, 500, 500), new Vector2(0.5f, 0.5f));
            imageDisplay.texture = sprite.texture;
        }
        textoAcertado.enabled = false;

        nombreImagen.text = listaRepetirPalabra[0].nombre;

        // The slider starts at "1/N" with the marker left where the layout places it;
        // PosicionSlider moves it only on navigation.
        anchoImagenPrincipal = imagenSlider.GetComponent<RectTransform>().rect.width;
        posicionTotal = listaRepetirPalabra.Count;
        imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = "1/" + posicionTotal.ToString();

        // The events are static, so a hit from any recognizer instance reaches this controller;
        // OnDisable removes these handlers.
        ReconocedorKeywords.PalabraAcertada += PalabraDetectada;
        ReconocedorDictation.PalabraAcertada += PalabraDetectada;
        ReconocedorDictation.TimeoutReconocedor += PararReconocedor;
    }

    public string GetName()
    {
        // The texture's asset name, not nombre, is what the recognizers receive as the target word
        // and what Skip records as failed.
        Debug.Log(imageDisplay.texture.name);
        return imageDisplay.texture.name;

    }
    private void ShowImage(int index)
    {
        // An out-of-range index is ignored, leaving both the picture and currentImageIndex
        // unchanged.
        if (index >= 0 && index < listaRepetirPalabra.Count)
        {
            imageDisplay.texture = Resources.Load<Texture2D>(listaRepetirPalabra[index].textura);

            currentImageIndex = index;
        }
    }

    public float ReproducirAudio()
    {
        if (currentImageIndex >= 0 && currentImageIndex < listaRepetirPalabra.Count)
        {
            audioDisplay.clip = Resources.Load<AudioClip>(listaRepetirPalabra[currentImageIndex].audio);
            audioDisplay.Play();
        }
        // Returns the clip length in seconds so a caller can wait for playback to finish.
        return audioDisplay.clip.length;
    }


    public void ImagenSiguiente()
    {
        if (listaRepetirPalabra.Count > 0)
        {
            // Wraps forward: with 3 words, index 2 goes to 0.
            currentImageIndex = (currentImageIndex + 1) % listaRepetirPalabra.Count;

            nombreImagen.text = listaRepetirPalabra[currentImageIndex].nombre;
            ShowImage(currentImageIndex);
            TextoAcierto();
            PosicionSlider(currentImageIndex);
            // Stops any listening in progress and sets the buttons for the newly shown word.
            PararReconocedor();

        }
    }

    public void ImagenAnterior()
    {
        if (listaRepetirPalabra.Count > 0)
        {
            // Adding Count keeps the left operand non-negative: from 0 with 3 words, (0 - 1 + 3) %
            // 3 = 2.
            currentImageIndex = (currentImageIndex - 1 + listaRepetirPalabra.Count) % listaRepetirPalabra.Count;

            nombreImagen.text = listaRepetirPalabra[currentImageIndex].nombre;
            ShowImage(currentImageIndex);
            TextoAcierto();
            PosicionSlider(currentImageIndex);
            PararReconocedor();

        }
    }

    private void PosicionSlider(int posicion)
    {
        if (posicionTotal != 1)
        {
            // Spreads positions evenly from -width/2 to +width/2. For example, width 400 and 5
            // words put position 2 at -200 + 2 * 100 = 0. A single word is skipped to avoid
            // dividing by zero.
            float xPosicion = -anchoImagenPrincipal / 2 + posicion * (anchoImagenPrincipal / (posicionTotal - 1));

            imagenSliderHijo.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPosicion, 0f);
            imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = (posicion + 1).ToString() + "/" + posicionTotal.ToString();
        }
    }

    #region Funciones palabra clave repetir
    public void TextoAcierto()
    {
        // Restores the label for a word that was already answered when the user navigates back to
        // it.
        if (imagenesAcertadas[currentImageIndex] == 1)
        {
            textoAcertado.text = "Es correcto";
            textoAcertado.enabled = true;
        }
        else if (imagenesAcertadas[currentImageIndex] == 2)
        {
            textoAcertado.text = "Saltada";
            textoAcertado.enabled = true;
        }
        else
        {
            textoAcertado.enabled = false;
        }
    }

    public void GrabarPalabraClave()
    {
        if (dictation)
        {
            // Passes the current picture's name as the word to listen for.
            reconocedorDictation.GrabarPalabraClave(GetName());
        }
        else
        {
            reconocedorKeywords.GrabarPalabraClave(GetName());
        }
    }


    public void PalabraDetectada()
    {
        GuardarAciertoSalto(1);
    }

    private void GuardarAciertoSalto(int aciertoSalto)
    {
        // Stores the outcome for the current word and then disables the buttons. PararReconocedor
        // keeps them disabled for answered words after navigation.
        imagenesAcertadas[currentImageIndex] = aciertoSalto;
        if (aciertoSalto == 1)
        {
            textoAcertado.text = "Es correcto";
        }
        else if (aciertoSalto == 2)
        {
            palabrasFalladas.Add(GetName());
            textoAcertado.text = "Saltada";
        }
        textoAcertado.enabled = true;
        vistaBotones.BotonesEnabled(false);

        // The activity ends only when every word is 1 or 2; a single 0 keeps it open.
        bool todosFinalizado = true;
        foreach (int elementoAcierto in imagenesAcertadas)
        {
            if (elementoAcierto == 0)
            {
                todosFinalizado = false;
            }
        }
        if (todosFinalizado)
        {
            ActivacionTextoFin();
        }
    }

    public void Skip()
    {
        GuardarAciertoSalto(2);
    }
    private void PararReconocedor()
    {
        if (dictation)
        {
            reconocedorDictation.PararReconocedor();
        }
        else
        {
            reconocedorKeywords.PararReconocedor();
        }
        // Answered words keep the buttons off, while pending words turn them back on.
        if (imagenesAcertadas[currentImageIndex] == 1 || imagenesAcertadas[currentImageIndex] == 2)
        {
            vistaBotones.BotonesEnabled(false);
        }
        else
        {
            vistaBotones.BotonesEnabled(true);
        }
    }
    #endregion

    public void ActivacionTextoFin()
    {

        // Works as a toggle: the first call builds the end panel, and a second call destroys it.
        if (textoAcertadoInstancia == null)
        {

            textoAcertadoInstancia = Instantiate(textoAcertadoPrefab);
            textoAcertadoInstancia.transform.SetParent(GetComponent<Transform>(), false);
            // Adds FuncionBoton at run time to the panel's BotonSiguiente child and points it back
            // at this controller; sortingOrder 25 draws the panel's mesh above the scene.
            textoAcertadoInstancia.transform.Find("BotonSiguiente").gameObject.AddComponent<FuncionBoton>();
            textoAcertadoInstancia.GetComponentInChildren<FuncionBoton>().controladorImagenes = GetComponent<ControladorImagenes>();
            textoAcertadoInstancia.GetComponentInChildren<MeshRenderer>().sortingOrder = 25;
        }
        else
        {
            Destroy(textoAcertadoInstancia);
            textoAcertadoInstancia = null;
        }

    }

    public void Siguiente()
    {
        // Hands the shared activity order to Funciones to move on to the next activity.
        Funciones.Siguiente(actividadOrder);
    }
    public void Volver()
    {
        Funciones.Volver(actividadOrder);
    }


    void OnApplicationQuit()
    {
    }

    void OnDisable()
    {
        // Removes the static handlers so the recognizers stop calling a disabled controller.
        ReconocedorKeywords.PalabraAcertada -= PalabraDetectada;
        ReconocedorDictation.PalabraAcertada -= PalabraDetectada;
        ReconocedorDictation.TimeoutReconocedor -= PararReconocedor;
    }
}
