using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes an AudioClip as a 16-bit PCM WAV with the canonical 44-byte header, the one that
/// ControladorRevisionAudios.LoadWavFile reads back.
/// </summary>
public static class SavWav
{
    /// <summary>
    /// Saves under ./Jugador/Grabaciones/ with the same time name that Micro.NoUsarMicro uses.
    /// </summary>
    public static bool Save(AudioClip clip)
    {
        string hora = DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
        return Save("./Jugador/Grabaciones/" + hora + ".wav", clip);
    }

    public static bool Save(string ruta, AudioClip clip)
    {
        // Crea la carpeta si no existe
        string carpeta = Path.GetDirectoryName(ruta);
        if (!string.IsNullOrEmpty(carpeta))
        {
            Directory.CreateDirectory(carpeta);
        }

        float[] muestras = new float[clip.samples * clip.channels];
        clip.GetData(muestras, 0);

        using (BinaryWriter escritor = new BinaryWriter(File.Create(ruta)))
        {
            int bytesDatos = muestras.Length * 2;
            escritor.Write(Encoding.ASCII.GetBytes("RIFF"));
            escritor.Write(36 + bytesDatos);
            escritor.Write(Encoding.ASCII.GetBytes("WAVE"));
            escritor.Write(Encoding.ASCII.GetBytes("fmt "));
            escritor.Write(16);
            escritor.Write((short)1); // PCM
            escritor.Write((short)clip.channels);
            escritor.Write(clip.frequency);
            escritor.Write(clip.frequency * clip.channels * 2);
            escritor.Write((short)(clip.channels * 2));
            escritor.Write((short)16);
            escritor.Write(Encoding.ASCII.GetBytes("data"));
            escritor.Write(bytesDatos);

            // De -1..1 a 16 bits
            foreach (float muestra in muestras)
            {
                escritor.Write((short)(Mathf.Clamp(muestra, -1f, 1f) * short.MaxValue));
            }
        }
        return true;
    }
}
