/*
 * Toggles recording on each Button click. The first click calls AudioRecorder.RecordAudio and
 * keeps the returned clip. The next click calls StopRecording and plays that clip at the world
 * origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulsarBotonGrabarAudio : MonoBehaviour
{
    public AudioRecorder audioRecorder;
    private AudioClip audio;


    private bool isRecording;

    private void Start()
    {
        Button boton = GetComponent<Button>();
        boton.onClick.AddListener(ToggleRecording);
    }

    private void ToggleRecording()
    {
        if (isRecording)
        {
            audioRecorder.StopRecording(); // Detener la grabación
            AudioSource.PlayClipAtPoint(audio, Vector3.zero);
        }
        else
        {
            audio = audioRecorder.RecordAudio(10, 44100); // Iniciar la grabación por 10 segundos con frecuencia de muestreo 44100Hz
        }
        // The flag flips after either branch, so the clicks alternate between starting and
        // stopping.
        isRecording = !isRecording;
    }


}
