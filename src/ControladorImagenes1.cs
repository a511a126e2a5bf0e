/*
 * Runs a picture-naming exercise for the phoneme stored in PlayerPrefs. It loads that phoneme's
 * textures and clips from Resources and shows one picture at a time, with a slider marker and a
 * counter, and it plays the clip with the same index. A picture is marked correct in
 * imagenesAcertadas either by a KeywordRecognizer built for the texture's name or by the
 * ReconocedorKeywords.PalabraAcertada event. Either way "Es correcto" is shown and VistaBotones'
 * buttons are disabled. Moving to another picture stops the local recognizer and restores the
 * label and buttons from the stored result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Windows.Speech;
using UnityEngine.SceneManagement;
using System.Linq;
using System;
using TMPro;

public class ControladorImagenes1 : MonoBehaviour
{
    
    /// <summary>
    /// Filled in Start in the order Resources.LoadAll returns them. The picture at index i pairs
    /// with audiosList[i].
    /// </summary>
    public List<Texture> imagesList = new List<Texture>();
    public List<AudioClip> audiosList = new List<AudioClip>();
    /// <summary>
    /// Cleared whenever the recognizer is stopped, so the next GrabarPalabraClave call builds a
    /// fresh one even for the same picture.
    /// </summary>
    private string keywordToDetect = "";
    /// <summary>
    /// Holds one flag per picture, true once its word has been recognized. It is sized in Start.
    /// </summary>
    public bool[] imagenesAcertadas;

    public RawImage imageDisplay;
    public AudioSource audioDisplay;
    public TextMeshProUGUI textoAcertado;
    private int currentImageIndex = 0;

    private KeywordRecognizer keywordRecognizer;

    public Image imagenSlider;
    public Image imagenSliderHijo;
    /// <summary>
    /// The slider bar's width, read once in Start. PosicionSlider spreads the marker positions
    /// across it.
    /// </summary>
    private float anchoImagenPrincipal;

    /// <summary>
    /// Overwritten in Start with the number of pictures, so the inspector value counts only before
    /// then.
    /// </summary>
    public int posicionTotal = 5;

    //Referencia VistaBotones
    public VistaBotones vistaBotones;

    //Referencia a ReconocedorKeywords
    public ReconocedorKeywords reconocedorKeywords;



    void Start()
    {
        // Falls back to phoneme "p" when none was chosen and stores it, so every later read in
        // Start gets the same value.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            PlayerPrefs.SetString("fonema", "p");
        }
        // For example, with fonema "p" the textures come from Fonemas/p/Imagenes under a Resources
        // folder.
        UnityEngine.Object[] recursos = Resources.LoadAll("Fonemas/" + PlayerPrefs.GetString("fonema") + "/Imagenes", typeof(Texture));
        if (recursos.Length != 0)
        {
            foreach (Texture aux in recursos.Cast<Texture>())
            {
                imagesList.Add(aux);
            }
        }
        else
        {
            Debug.Log("Error cargando las imagenes");
        }
        recursos = Resources.LoadAll("Fonemas/" + PlayerPrefs.GetString("fonema") + "/Audios", typeof(AudioClip));
        if (recursos.Length != 0)
        {
            foreach (AudioClip aux in recursos.Cast<AudioClip>())
            {
                audiosList.Add(aux);
            }
        }
        else
        {
            Debug.Log("Error cargando las imagenes");
        }

        // Nothing can be shown without a RawImage, so the component disables itself before the
        // slider and the event subscription are set up.
        if (imageDisplay == null)
        {
            Debug.LogError("No se ha asignado un objeto RawImage.");
            enabled = false;
            return;
        }
        if (imagesList.Count > 0)
        {
            ShowImage(currentImageIndex);
        }
        else
        {
            Debug.LogWarning("No hay imagenes asignadas en el array.");
        }

        if (audiosList.Count > 0)
        {
            ShowImage(currentImageIndex);
        }
        else
        {
            Debug.LogWarning("No hay audios asignadas en el array.");
        }

        // Every later access indexes imagenesAcertadas by the current picture.
        if (audiosList.Count != imagesList.Count)
        {
            Debug.LogWarning("El numero de audios e imagenes es distinto");
            // When the counts differ, the array is sized by the images, because currentImageIndex
            // only ranges over images.
            imagenesAcertadas = new bool[imagesList.Count];
        }
        else
        {
            imagenesAcertadas = new bool[audiosList.Count];
        }

        // The "correct" label starts hidden. TextoAcierto and PalabraDetectada show it again.
        textoAcertado.enabled = false;

        //Obtengo el ancho de la imagen del array de arriba
        anchoImagenPrincipal = imagenSlider.GetComponent<RectTransform>().rect.width;


        posicionTotal = imagesList.Count;
        // The counter starts at the first picture, for example "1/8" for eight pictures. The
        // marker is not moved until the first ImagenSiguiente or ImagenAnterior.
        imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = "1/" + posicionTotal.ToString();


        // PalabraDetectada runs each time ReconocedorKeywords raises PalabraAcertada.
        ReconocedorKeywords.PalabraAcertada += PalabraDetectada;


    }

    /// <summary>
    /// The displayed texture's asset name is the keyword GrabarPalabraClave listens for.
    /// </summary>
    public string GetName()
    {
        return imageDisplay.texture.name;
    }

    /// <summary>
    /// An out-of-range index is ignored, leaving both the picture and currentImageIndex as they
    /// were.
    /// </summary>
    private void ShowImage(int index)
    {
        if (index >= 0 && index < imagesList.Count)
        {
            imageDisplay.texture = imagesList[index];
            currentImageIndex = index;
        }
    }

    /// <summary>
    /// Plays the clip at the picture's index. With fewer clips than pictures, the later pictures
    /// play nothing.
    /// </summary>
    public void ReproducirAudio()
    {
        if (currentImageIndex >= 0 && currentImageIndex < audiosList.Count)
        {
            audioDisplay.clip = audiosList[currentImageIndex];
            audioDisplay.Play();
        }
    }

    public void ImagenSiguiente()
    {
        if (imagesList.Count > 0)
        {
            // Wraps around: with 5 pictures, index 4 moves to 0.
            currentImageIndex = (currentImageIndex + 1) % imagesList.Count;
            ShowImage(currentImageIndex);
            TextoAcierto();
            // Stops any listener still waiting for the previous picture's word.
            PararReconocedor();

            PosicionSlider(currentImageIndex);

            // A picture that was already answered keeps the buttons disabled; any other picture
            // enables them.
            if (imagenesAcertadas[currentImageIndex] == true) {
                vistaBotones.BotonesEnabled(false);
            } else
            {
                vistaBotones.BotonesEnabled(true);
            }
        }
    }

    public void ImagenAnterior()
    {
        if (imagesList.Count > 0)
        {
            // Adding Count before the modulo keeps the result non-negative: with 5 pictures, index
            // 0 becomes (0 - 1 + 5) % 5 = 4.
            currentImageIndex = (currentImageIndex - 1 + imagesList.Count) % imagesList.Count;
            ShowImage(currentImageIndex);
            TextoAcierto();
            PararReconocedor();

            PosicionSlider(currentImageIndex);

            if (imagenesAcertadas[currentImageIndex] == true) {
                vistaBotones.BotonesEnabled(false);
            } else
            {
                vistaBotones.BotonesEnabled(true);
            }
        }
    }


    private void PosicionSlider(int posicion) {

        // With one picture the divisor posicionTotal - 1 would be zero, so the marker and counter
        // are left alone.
        if (posicionTotal != 1)
        {
            // Index 0 maps to the left edge and the last index to the right edge around a centre
            // of 0. With width 400 and 5 pictures, index 2 gives -200 + 2 * 100 = 0.
            float distancia = -(anchoImagenPrincipal / 2) + posicion * (anchoImagenPrincipal / (posicionTotal - 1));

            imagenSliderHijo.GetComponent<RectTransform>().anchoredPosition = new Vector2(distancia, 0);

            imagenSliderHijo.GetComponentInChildren<TextMeshProUGUI>().text = (posicion + 1).ToString() + "/" + posicionTotal.ToString();
        }
    }


    public void TextoAcierto() {

        if (imagenesAcertadas[currentImageIndex])
        {
            textoAcertado.text = "Es correcto";
            textoAcertado.enabled = true;

        }
        else { 

            textoAcertado.enabled = false;
        
        }
    
    }




    //Palabra clave

    public void GrabarPalabraClave() {

        // A recognizer is built only when the target word changed or was cleared. Repeated calls
        // for the same picture while it is listening do nothing.
        if (!keywordToDetect.Equals(GetName()))
        {

            keywordToDetect = GetName();
            keywordRecognizer = new KeywordRecognizer(new string[] { keywordToDetect });
            keywordRecognizer.OnPhraseRecognized += KeywordRecognized;
            keywordRecognizer.Start();
        }
        
    }

    /// <summary>
    /// Handles ReconocedorKeywords.PalabraAcertada and marks whichever picture is showing when the
    /// event fires.
    /// </summary>
    public void PalabraDetectada() {
        imagenesAcertadas[currentImageIndex] = true;

        textoAcertado.text = "Es correcto";
        textoAcertado.enabled = true;
        vistaBotones.BotonesEnabled(false);
    }

    private void KeywordRecognized(PhraseRecognizedEventArgs args)
    {
        string recognizedText = args.text;

        // On a match the recognizer is stopped and disposed and the keyword is cleared, so a later
        // GrabarPalabraClave creates a new one.
        if (recognizedText.Equals(keywordToDetect))
        {
            Debug.Log("Palabra clave detectada: " + recognizedText);
            keywordRecognizer.Stop();
            keywordRecognizer.Dispose();
            keywordToDetect = "";
            imagenesAcertadas[currentImageIndex] = true;
            textoAcertado.text = "Es correcto";
            textoAcertado.enabled = true;
            vistaBotones.BotonesEnabled(false);
        }
        else
        {
            Debug.Log("Palabra clave no detectada: " + recognizedText);
        }
    }

    /// <summary>
    /// Acts only on a running recognizer. Clearing the keyword lets GrabarPalabraClave rebuild one
    /// for the new picture.
    /// </summary>
    private void PararReconocedor() {

        if (keywordRecognizer != null && keywordRecognizer.IsRunning)
        {
            keywordRecognizer.Stop();
            keywordRecognizer.Dispose();
            keywordToDetect = "";
        }

    }



    public void VolverFonemas() {

        SceneManager.LoadScene("EleccionFonema");
    
    }

    /// <summary>
    /// Removes the handler from the static event so that event no longer refers to this component.
    /// </summary>
    void OnDisable()
    {
        ReconocedorKeywords.PalabraAcertada -= PalabraDetectada;
    }


}
