/*
 * Records from the default microphone into the public clip field. A flag makes a second start log
 * a warning and return null until StopRecording clears it and ends the device.
 */
using UnityEngine;

public class AudioRecorder : MonoBehaviour
{
    public AudioClip clip;
    private bool isRecording = false;

    public AudioClip RecordAudio(int maxRecordingTime, int recordingFrequency)
    {
        if (isRecording)
        {
            Debug.LogWarning("Ya se está grabando.");
            return null;
        }

        isRecording = true;

        // Inicia la grabación
        clip = Microphone.Start(null, false, 10, recordingFrequency);

        return clip;
    }

    public void StopRecording()
    {
        if (isRecording)
        {
            isRecording = false;
            Microphone.End(null);
        }
    }
}
