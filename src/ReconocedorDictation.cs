using UnityEngine;
using UnityEngine.Windows.Speech;
using TMPro;


// Clase que se encarga de almacenar palabras clave en el recoger en su reconocedor de voz
// Escucha al reconocedor y si recibe su palabra correspondiente invoca al evento PalabraAcertada
public class ReconocedorDictation : MonoBehaviour
{
    /// <summary>
    /// Seconds of silence before the recognizer stops itself and raises the timeout event.
    /// </summary>
    public float segundos = 3;
    public string keywordToDetect = "";    
    /// <summary>
    /// Static events are shared by every instance, so every subscriber hears a hit from any
    /// recognizer.
    /// </summary>
    public static event System.Action PalabraAcertada;
    public static event System.Action TimeoutReconocedor;
    public DictationRecognizer dictationRecognizer;

    private AudioClip recordedClip;
    public bool grabarAudio = false;

    public void IniciarGrabacion()
    {
        // Records from the default mic for at most 10 seconds at 44100 Hz, without looping;
        // anything longer is cut off.
        recordedClip = Microphone.Start(null, false, 10, 44100);

    }

    public void DetenerGrabacion()
    {       
        Microphone.End(null);
        // Saves the clip captured so far; it relies on IniciarGrabacion having run first.
        SavWav.Save(recordedClip);
    }


    /// <summary>
    /// Acts as a toggle: it starts listening for nombreImagen when idle, or stops the running
    /// recognizer.
    /// </summary>
    public void GrabarPalabraClave( string nombreImagen )
    {

        // Verifica si el reconocedor es nulo o no está en ejecución
        if (dictationRecognizer == null || dictationRecognizer.Status != SpeechSystemStatus.Running)
        {

            if (grabarAudio)
            {
                IniciarGrabacion();
            }

            // Inicializa el dictationRecognizer
            keywordToDetect = nombreImagen;
            // A new recognizer is made on each start, and the old one is disposed first.
            dictationRecognizer?.Dispose();
            dictationRecognizer = new DictationRecognizer();
            dictationRecognizer.AutoSilenceTimeoutSeconds = segundos;
            dictationRecognizer.DictationResult += DictationRecognizer_DictationResult;
            dictationRecognizer.DictationComplete += OnDictationComplete; // Suscribe el evento de finalización

            dictationRecognizer.Start();
        }
        else
        {
            PararReconocedor();
        } 

    }

    private void OnDictationComplete(DictationCompletionCause cause)
    {
        // Fires for every completion cause, including a normal stop after a hit, not only silence
        // timeouts.
        TimeoutReconocedor?.Invoke();
    }

    public void DictationRecognizer_DictationResult(string text, ConfidenceLevel confidence)
    {
        // Convierte el texto a minúsculas y lo compara con la palabra clave
        string textFinal = text.ToLower();
        Debug.Log(textFinal);
        // Only an exact match wins: the recognized text, lowercased, must equal the keyword, so
        // the keyword has to be lowercase and a single phrase.
        if (textFinal.Equals(keywordToDetect))
        {
            if (grabarAudio)
            {
                // The 10 s clip may have ended already; it is saved all the same.
                if (recordedClip != null)
                {
                    DetenerGrabacion();
                }
            }            
            // Invoca el evento de palabra correcta
            Debug.Log("Palabra clave detectada: " + textFinal);
            // Stopping here also raises DictationComplete, so a hit is followed by a
            // TimeoutReconocedor invoke as well.
            dictationRecognizer.Stop();
            PalabraAcertada?.Invoke();
        }
        else
        {
            Debug.Log("Palabra clave no detectada: " + textFinal);
        }
    }
    public void PararReconocedor()
    {
        if (dictationRecognizer != null)
        {
            // Verifica si el reconocedor dictation no es nulo y está en ejecución
            if (dictationRecognizer.Status == SpeechSystemStatus.Running)
            {
                dictationRecognizer.Stop();
            } 
        }
    }

    /// <summary>
    /// Recording stops before the recognizer is released, so a half-recorded clip is still saved.
    /// </summary>
    private void OnDestroy()
    {
        if (dictationRecognizer != null)
        {
            if (grabarAudio)
            {
                if (Microphone.IsRecording(null))
                {
                    DetenerGrabacion();
                }
            }
            dictationRecognizer.Stop();
            dictationRecognizer.Dispose();
        }
    }
}
