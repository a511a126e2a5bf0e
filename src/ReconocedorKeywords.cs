/*
 * Listens for one expected word through the Windows KeywordRecognizer and, when grabarAudio is
 * set, records the microphone at the same time and saves the take as a WAV file.
 * GrabarPalabraClave starts both, or stops them if a recognizer is already running. A matching
 * phrase goes through ComprobarPalabra, which closes the recording, disposes the recognizer and
 * raises the static PalabraAcertada event. Update advances recordingTimer while recording, and
 * DetenerGrabacion uses it to trim the clip.
 */
using UnityEngine;
using UnityEngine.Windows.Speech;
using System;
using System.IO;


public class ReconocedorKeywords : MonoBehaviour
{
    public string keywordToDetect = "";
    public KeywordRecognizer keywordRecognizer;
    /// <summary>
    /// The event is static, so subscribers hear a correct word from any instance.
    /// </summary>
    public static event Action PalabraAcertada;

    private string palabra = "";

    public AudioClip recordedClip;
    public bool grabarAudio;
    public float recordingTimer = 0f;
    private bool isRecording = false;

    private void Update()
    {
        if (isRecording)
        {
            // This is the elapsed recording time, used later to cut the 20 s buffer down to the
            // part actually recorded.
            recordingTimer += Time.deltaTime;
        }
    }
    
    public void IniciarGrabacion()
    {
        // Non-looping 20 s clip at 44100 Hz on the default device; recording past 20 s is not
        // captured, and DetenerGrabacion keeps only those 20 s.
        recordedClip = Microphone.Start(null, false, 20, 44100);
        recordingTimer = 0f;
        isRecording = true;
    }

    public void DetenerGrabacion()
    {
        // Passing null targets the default microphone, which matches IniciarGrabacion.
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
        }

        if (recordingTimer <= 0 || recordedClip == null)
        {
            Debug.LogWarning("Grabación fallida, la duración de la grabación es 0 o no se ha grabado nada.");
            return;
        }

        Debug.Log("Duración de la grabación: " + recordingTimer);
        Debug.Log("Recorded Clip: " + (recordedClip != null ? "Initialized" : "Null"));

        // Create a float array to hold the recorded data, no longer than the clip
        float[] samples = new float[Math.Min(Mathf.FloorToInt(recordingTimer * recordedClip.frequency), recordedClip.samples)];
        // For example, 3.5 s at 44100 Hz gives 154350 samples, and a timer past 20 s is capped at
        // the clip's 882000.
        recordedClip.GetData(samples, 0);

        Debug.Log("Samples length: " + samples.Length);

        // Create a new AudioClip with the recorded data
        AudioClip recordedAudio = AudioClip.Create("Grabación", samples.Length, recordedClip.channels, recordedClip.frequency, false);
        recordedAudio.SetData(samples, 0);

        Debug.Log("Recorded audio created");

        isRecording = false;

        try
        {
            string currentDateTime = DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
            // The path is relative, with one folder per game id and then one per expected word,
            // and the stop time as the file name.
            string filepath = "./Jugador/Grabaciones/" + StringListManager.Instance.idPartida + "/" + palabra + "/" + currentDateTime + ".wav";
            Debug.Log("Filepath: " + filepath);
            SavWav.Save(filepath, recordedAudio);
            Debug.Log("Audio saved");
            
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error saving audio: " + e.Message);
        }
    }

    public void GrabarPalabraClave(String nombreImagen)
    {
        palabra = nombreImagen;
        // Calling again while the recognizer runs acts as a toggle and stops it.
        if (keywordRecognizer == null || !keywordRecognizer.IsRunning)
        {
            // Comenzar a reconocer
            if (grabarAudio)
            {
                IniciarGrabacion();
            }
            
            keywordToDetect = nombreImagen;
            // A new recognizer is made for each word, and it listens only for that one keyword.
            keywordRecognizer = new KeywordRecognizer(new[] { keywordToDetect });
            keywordRecognizer.OnPhraseRecognized += KeywordRecognized;
            keywordRecognizer.Start();
        }
        else
        {
            // Detener el reconocedor si ya está en ejecución
            PararReconocedor();
        }
    }
    
    public void KeywordRecognized(PhraseRecognizedEventArgs args)
    {
        ComprobarPalabra(args.text);
    }
    
    /// <summary>
    /// This lets callers run a recognized string through the same check without a speech event.
    /// </summary>
    public void KeywordRecognized(String palabraReconocida)
    {
        ComprobarPalabra(palabraReconocida);
    }

    private void ComprobarPalabra(String recognizedWord)
    {
        // The comparison with the expected word is exact and case-sensitive.
        if (recognizedWord.Equals(keywordToDetect))
        {
            // The recording is closed before the success event so the file is saved under the word
            // just guessed, even when the 20 s clip has already ended.
            if (grabarAudio && isRecording)
            {
                DetenerGrabacion();
            }
            
            Debug.Log("Palabra clave detectada: " + recognizedWord);
            // The recognizer is stopped and disposed after one success, so it listens for a single
            // hit.
            keywordRecognizer.Stop();
            keywordRecognizer.Dispose();
            keywordToDetect = "";
            PalabraAcertada?.Invoke();
        }
        else
        {
            Debug.Log("Palabra clave no detectada: " + recognizedWord);
        }
    }

    public void PararReconocedor()
    {
        if (keywordRecognizer != null && keywordRecognizer.IsRunning)
        {
            if (grabarAudio)
            {
                DetenerGrabacion();
            }
            
            keywordRecognizer.Stop();
            keywordRecognizer.Dispose();
            keywordToDetect = "";
        }
    }
    
    private void OnDestroy()
    {
        // Asegúrate de detener el reconocedor cuando el objeto se destruye
        if (keywordRecognizer != null)
        {
            // A recording still in progress is saved before the object goes away.
            if (grabarAudio && isRecording)
            {
                DetenerGrabacion();
            }
            
            keywordRecognizer.Stop();
            keywordRecognizer.Dispose();
        }
    }
}
