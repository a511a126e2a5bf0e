using UnityEngine;

/// <summary>
/// Records from the default microphone and writes the clip with SavWav.
/// </summary>
public class AudioRecord : MonoBehaviour
{
    private AudioClip recordedClip;

    void IniciarGrabacion()
    {
        // Comienza a grabar desde el micrófono predeterminado
        recordedClip = Microphone.Start(null, false, 10, 44100);
    }

    void DetenerGrabacion()
    {
        // Detiene la grabación
        Microphone.End(null);

        // Guarda la grabación en un archivo WAV

        SavWav.Save(recordedClip);
    }
}
