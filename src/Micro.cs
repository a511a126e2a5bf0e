/*
 * Runs the microphone button of a speaking exercise. Start registers the linked
 * DinamicaProduccion's expected phrase with Windows keyword recognition, and hearing that phrase
 * calls DispararGrabacionCorrecta on the exercise. A click silences and disconnects the linked
 * Altavoz and marks the button pressed, and setGrabarFalse reverses both. UsandoMicro and
 * NoUsarMicro log the start and end of a recording under the current exercise name. They capture
 * from the first input device and write a timestamped WAV file. The Altavoz and exercise
 * references must be set through their setters before Start runs and before any click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Windows.Speech;

public class Micro : MonoBehaviour
{
    private Animator animator;
    private bool pulsado;
    private Altavoz altavoz;
    private bool conectado;
    private string nombreDinamica = "";
    private DinamicaComprension dc;
    private DinamicaProduccion dp;
    private bool guardarAudio;
    private AudioSource audioSource;
    private AudioClip audioClip;
    private Diccionario d = new Diccionario();

    bool useMicro;
    string selectedDevice;

    private KeywordRecognizer keywordRecognizer;
    Dictionary<string,Action> keywords = new Dictionary<string,Action>();

    private void Start()
    {
        // dp is dereferenced here, so setDinamicaProduccion must already have run. The phrase text
        // is both the recognizer's keyword and the dictionary key that the callback looks up.
        keywords.Add(dp.getTextoAGrabar(), () =>
        {
            FraseDichaBien();
        });
        keywordRecognizer = new KeywordRecognizer(keywords.Keys.ToArray());
        keywordRecognizer.OnPhraseRecognized += KeywordRecognizer_OnPhraseRecognized;
        keywordRecognizer.Start();
    }

    private void KeywordRecognizer_OnPhraseRecognized(PhraseRecognizedEventArgs args)
    {
        Action keywordAction;
        if (keywords.TryGetValue(args.text, out keywordAction))
        {
            keywordAction.Invoke();
        }
    }

    private void FraseDichaBien()
    {
        dp.DispararGrabacionCorrecta();
    }

    /// <summary>
    /// Refreshes the exercise name every frame. When both exercises are set, the production one
    /// wins because it is read last.
    /// </summary>
    private void Update()
    {
        if (dc != null)
        {
            nombreDinamica = dc.getNombreDinamica();
        }
        if (dp != null)
        {
            nombreDinamica = dp.getNombreDinamica();
        }
    }
    public bool getPulsado()
    {
        return pulsado;
    }
    public void setPulsado(bool estado)
    {
        pulsado = estado;
    }
    public void setDisponible(bool estado)
    {
        conectado = estado;
    }
    /// <summary>
    /// Stops and disconnects the speaker while the button is pressed; setGrabarFalse restores it.
    /// </summary>
    void OnMouseDown()
    {
        altavoz.setReproducir(false);
        altavoz.setConectado(false);
        animator = GetComponent<Animator>();
        animator.SetBool("MicroPulsado", true);
        pulsado = true;
    }
    public void setConectado(bool estado)
    {
        animator = GetComponent<Animator>();
        animator.SetBool("MicroConectado", estado);
    }

    public void setGrabarFalse()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("MicroPulsado", false);
        animator.SetBool("MicroConectado", false);
        pulsado = false;
        altavoz.setReproducir(true);
        altavoz.setConectado(true);
    }

    //Grabacion y guardado de audio
    public void NoUsarMicro()
    {
        if (guardarAudio == true)
        {
            Microphone.End(selectedDevice);
        }

        // Names take the form day-month-year-hour-minute-second, on the 24-hour clock.
        string actualtime = System.DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
        string outputPath = "./Jugador/Grabaciones/" + actualtime + ".wav";

        if (guardarAudio == true)
        {
            // If UsandoMicro found no device, no file is written, but the end of the recording is
            // still logged.
            SavWav.Save(outputPath, audioClip);
        }

        Escritor.Instance.save(d.getDiccionario("Fin_Grabacion"), nombreDinamica);

    }

    public void UsandoMicro()
    {
        // The start is logged before the device check, so it appears even when nothing can be
        // recorded.
        Escritor.Instance.save(d.getDiccionario("Comienzo_Grabacion"), nombreDinamica);
        if (Microphone.devices.Length > 0)
        {
            print("Longitud: " + Microphone.devices.Length);

            guardarAudio = true;
            selectedDevice = Microphone.devices[0];
            // Records a looping 10-second clip at 10000 Hz from the first device, so a longer take
            // overwrites the buffer from its start.
            audioClip = Microphone.Start(selectedDevice, true, 10, 10000);
        }
        else
        {
            guardarAudio = false;
        }
    }



    public void setNombreDinamica(String nombre)
    {
        nombreDinamica = nombre;
    }

    public AudioClip getAudioClip()
    {
        return audioClip;
    }
    public void setAudioClip(AudioClip audioClip)
    {
        this.audioClip = audioClip;
    }

    public void setAltavoz(Altavoz altavoz){ 
       this.altavoz = altavoz;
    }

    public Micro getMicro()
    {
        return this;
    }

    public void setDinamicaComprension(DinamicaComprension dc)
    {
        this.dc = dc;
    }

    public void setDinamicaProduccion(DinamicaProduccion dp)
    {
        this.dp = dp;
    }

    // El reconocedor se para y se libera con el panel
    private void OnDestroy()
    {
        if (keywordRecognizer != null)
        {
            keywordRecognizer.Stop();
            keywordRecognizer.Dispose();
        }
    }
}
