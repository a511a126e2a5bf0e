/*
 * Runs one speech-production exercise as a chain of timed steps: an intro audio, then an
 * instantiated recording panel whose microphone and speaker are linked to each other and to this
 * object, then an optional help audio, after which both keys are armed. Each step waits for its
 * clip's length in a coroutine before starting the next. Key 1 logs a correct recording and ends
 * with positive reinforcement. Key 2 logs an incorrect one and spends a repetition, replaying
 * failure audio or ending with negative reinforcement. Each ending logs an exit entry and frees
 * the Interactable's next action.
 */
using UnityEngine;
using System;
using System.Collections;


public class DinamicaProduccion : Actions
{
    [SerializeField]
    private Interactable interactable;
    [SerializeField]
    private AudioSource audioIntro;
    [SerializeField]
    private AudioSource audioAyuda;
    /// <summary>
    /// Indexed by i, which grows by one after every key-2 press, so the first wrong attempt plays
    /// audiosFallo[0], the second audiosFallo[1], and so on.
    /// </summary>
    [SerializeField]
    private AudioSource[] audiosFallo;
    /// <summary>
    /// Played after every audiosFallo message, before the microphone and speaker reconnect.
    /// </summary>
    [SerializeField]
    private AudioSource audioFallo1_1;
    [SerializeField]
    private AudioSource altavoz1;
    [SerializeField]
    private AudioSource audioRefuerzoPos;
    [SerializeField]
    private AudioSource audioRefuerzoNeg;
    /// <summary>
    /// Armed through setFlag(true) at the end of the help wait and read through getFlag; key 1 acts
    /// only while it is true.
    /// </summary>
    private bool tecla1Activa;           
    /// <summary>
    /// Armed after the help wait and after each failure sequence, and cleared on each key-2 press
    /// and by RefuerzoPositivo.
    /// </summary>
    private bool tecla2Activa;
    private bool grabacionCorrecta=false;
    private Diccionario d = new Diccionario();

    private int i = 0;
    public bool intervencion;
    [SerializeField]
    private String nombreDinamica;
    [SerializeField]
    private int numRepeticiones = 0;

    /// <summary>
    /// On the final failure, true shows the negative reinforcement object for 4 seconds; false only
    /// plays audioRefuerzoNeg with the speaking animation and waits for its clip length.
    /// </summary>
    [SerializeField]
    private bool mostrarRefuerzoNegativo = false; 
    [SerializeField]
    private bool mostrarRefuerzoPositivo = false;
    [SerializeField]
    private bool reproducirFrase = false;

    [SerializeField]
    private bool mostrarFrase = false;
    [SerializeField]
    private int dificultad;

    [SerializeField]
    private string textoAGrabar;

    [SerializeField]
    private Animaciones locutor;
    /// <summary>
    /// The copy of panelGrabacion made in SegundaIntervencion; whichever ending runs destroys it.
    /// </summary>
    private GameObject panel;
    [SerializeField]
    private GameObject panelGrabacion;

    [SerializeField]
    private GameObject refuerzoNegativo;
    private GameObject rNegativo;

    [SerializeField]
    private GameObject refuerzoPositivo;
    private GameObject rPositivo;

    public Transform tGrabacion;
    public Transform tPanel;
    public Transform tMicro;
    public Transform tAltavoz;
    public Transform tCanvas;

    public GameObject gAltavoz;
    public GameObject gCanvas;
    public GameObject gTexto;
    
    /// <summary>
    /// The panel must hold children named Panel, Micro, Altavoz and Canvas, and Canvas one named
    /// Texto. The cross-linking of Micro and Altavoz needs the lookups above it, and both also get
    /// a reference back to this component.
    /// </summary>
    public void InicializarPanel(GameObject panelGrabacion)
    {
        tGrabacion = panelGrabacion.transform;

        tPanel = tGrabacion.Find("Panel");

        tMicro = tGrabacion.Find("Micro");

        tAltavoz = tGrabacion.Find("Altavoz");
        gAltavoz = tGrabacion.Find("Altavoz").gameObject;

        gCanvas = tGrabacion.Find("Canvas").gameObject;

        tCanvas = gCanvas.transform;

        gTexto = tCanvas.Find("Texto").gameObject;

        tMicro.GetComponent<Micro>().setAltavoz(tAltavoz.GetComponent<Altavoz>().getAltavoz());
        tAltavoz.GetComponent<Altavoz>().setMicro(tMicro.GetComponent<Micro>().getMicro());
        tAltavoz.GetComponent<Altavoz>().setDinamicaProduccion(this);
        tMicro.GetComponent<Micro>().setDinamicaProduccion(this);

    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Returns the text between the first strStart and the next strEnd after it, or an empty string
    /// when either marker is absent. For "a[b]c" with "[" and "]": Start is 1 + 1 = 2, End is 3,
    /// result "b".
    /// </summary>
    public static string getBetween(string strSource, string strStart, string strEnd)
    {
        if (strSource.Contains(strStart) && strSource.Contains(strEnd))
        {
            int Start, End;
            Start = strSource.IndexOf(strStart, 0) + strStart.Length;
            End = strSource.IndexOf(strEnd, Start);
            return strSource.Substring(Start, End - Start);
        }

        return "";
    }

    public string getTextoAGrabar()
    { 
        return textoAGrabar;
    }

    /// <summary>
    /// Does the same logging, microphone stop and positive reinforcement as key 1 in Update, but
    /// without resetting the cursor or checking tecla1Activa.
    /// </summary>
    public void DispararGrabacionCorrecta() {
        Escritor.Instance.save(d.getDiccionario("Grabacion_Correcta"), nombreDinamica);
        tMicro.GetComponent<Micro>().setGrabarFalse();
        tecla1Activa = false;
        RefuerzoPositivo();
    }

    // Update is called once per frame
    public void Update()
    {
        // tecla1Activa is only set once the help audio has ended. Clearing it here means one press
        // ends the attempt only once.
        if (Input.GetKeyDown("1") && tecla1Activa)
        {
            //Cambiar el cursor de Ketoi
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);

            //Cambiar el estado para parar la grabación
            Escritor.Instance.save(d.getDiccionario("Grabacion_Correcta"), nombreDinamica);
            tMicro.GetComponent<Micro>().setGrabarFalse();

            tecla1Activa = false;

            RefuerzoPositivo();
           
        }

        // tecla2Activa is cleared at once, so presses during the failure audio are ignored until
        // EsperarGrabacionIncorrectaContinuacion re-arms it.
        if (Input.GetKeyDown("2") && tecla2Activa)
        {
            //Cambiar el cursor de Ketoi
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);

            //Cambiar el estado para parar la grabación
            Escritor.Instance.save(d.getDiccionario("Grabacion_Incorrecta"), nombreDinamica);
            tMicro.GetComponent<Micro>().setGrabarFalse();

            // The speaker stays disconnected while the failure audio plays and is reconnected in
            // the continuation.
            tAltavoz.GetComponent<Altavoz>().setConectado(false);

            tecla2Activa = false;
            numRepeticiones--;

            if (numRepeticiones > 0)
            {
                // Uses i before the increment below, so the count of earlier wrong attempts picks
                // the clip.
                GrabacionIncorrecta(audiosFallo[i]);
            }

            if (numRepeticiones == 0)
            {
                // The exercise ends here, so key 1 is no longer taken.
                tecla1Activa = false;

                if (mostrarRefuerzoNegativo)
                {
                    RefuerzoNegativo();
                }

                else {
                    audioRefuerzoNeg.Play();
                    locutor.setEstado("PersonajeHablando", true);
                    // Without the reinforcement object, the panel is removed and the next action
                    // freed only after this clip ends.
                    StartCoroutine(EsperarRefuerzoNegativo(audioRefuerzoNeg.clip.length));                
                }
                
            }

            i++;

        }
    }

    /// <summary>
    /// Entry point called by Interactable; starts the whole chain.
    /// </summary>
    public override void Act()
    {
        PrimeraIntervencion();
    }

    public void PrimeraIntervencion()
    {

        Escritor.Instance.save(d.getDiccionario("Entrada_Produccion"), nombreDinamica);
        audioIntro.Play();
        locutor.setEstado("PersonajeHablando", true);
        intervencion = true;

        StartCoroutine(EsperaPrimeraIntervencion(this.audioIntro.clip.length));
    }

    IEnumerator EsperaPrimeraIntervencion(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);
        SegundaIntervencion();
    }


    public void SegundaIntervencion()
    {
        // The instance is what gets wired and later destroyed, while the template itself is also
        // switched on here and off at the end.
        panel = Instantiate(panelGrabacion);
        InicializarPanel(panel);

        panel.SetActive(true);
        locutor.setEstado("PersonajeHablando", false);
        panelGrabacion.SetActive(true);

        if (mostrarFrase)
        {
            gTexto.SetActive(true);
        }

        if (reproducirFrase)
        {
            gAltavoz.SetActive(true);
        }
        
        // With no help audio the wait is zero seconds, so the controls come alive right away.
        if (audioAyuda != null)
        {
            audioAyuda.Play();

            StartCoroutine(EsperarSegundaIntervencion(this.audioAyuda.clip.length));
        }

        else
        {
            StartCoroutine(EsperarSegundaIntervencion(0.0f));
        }
    }

    /// <summary>
    /// Connects the microphone and speaker, gives the speaker altavoz1, autoplays the phrase only
    /// when reproducirFrase is set, and arms both keys.
    /// </summary>
    public IEnumerator EsperarSegundaIntervencion(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);
        tMicro.GetComponent<Micro>().setConectado(true);
        tAltavoz.GetComponent<Altavoz>().setConectado(true);
        
        tAltavoz.GetComponent<Altavoz>().setAudio(altavoz1);

        if (reproducirFrase)
        {
            tAltavoz.GetComponent<Altavoz>().setReproducir(true);
        }
        // Tells enIntervencion callers the speaker has finished talking.
        intervencion = false;
        
        setFlag(true);

        tecla2Activa = true;
    }

    /// <summary>
    /// Shows the panel and speaker again with autoplay off, then plays the failure message with the
    /// speaking animation.
    /// </summary>
    private void GrabacionIncorrecta(AudioSource audioFallo)            //3ª intervención
    {
        panelGrabacion.SetActive(true);
        gAltavoz.SetActive(true);

        tAltavoz.GetComponent<Altavoz>().setReproducir(false);

        locutor.setEstado("PersonajeHablando", true);
        audioFallo.Play(); 

        intervencion = true;
        
        StartCoroutine(EsperarGrabacionIncorrecta(audioFallo.clip.length));
        
    }

    /// <summary>
    /// The total wait before the controls return is the failure clip length plus audioFallo1_1's
    /// length.
    /// </summary>
    IEnumerator EsperarGrabacionIncorrecta(float tiempo)                //4ª intervención
    {
        yield return new WaitForSeconds(tiempo);

        audioFallo1_1.Play();

        StartCoroutine(EsperarGrabacionIncorrectaContinuacion(audioFallo1_1.clip.length));
    }
    
    /// <summary>
    /// Stops the speaking animation, reconnects microphone and speaker and turns autoplay back on.
    /// </summary>
    public IEnumerator EsperarGrabacionIncorrectaContinuacion(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);

        locutor.setEstado("PersonajeHablando", false);

        tMicro.GetComponent<Micro>().setConectado(true);

        tAltavoz.GetComponent<Altavoz>().setConectado(true);
        tAltavoz.GetComponent<Altavoz>().setReproducir(true);
        // Only key 2 is re-armed here. tecla1Activa keeps the value it had before.
        tecla2Activa = true;
    }

    /// <summary>
    /// Hides the speaker, destroys the panel instance, hides the template and shows a fresh
    /// positive reinforcement object while its audio plays.
    /// </summary>
    public void RefuerzoPositivo()
    {
        // The exercise ends here, so key 2 is no longer taken.
        tecla2Activa = false;
        gAltavoz.SetActive(false);
        Destroy(panel);
        panelGrabacion.SetActive(false);

        rPositivo = Instantiate(refuerzoPositivo);
        rPositivo.SetActive(true); 

        audioRefuerzoPos.Play();
        StartCoroutine(EsperarRefuerzo(4f, rPositivo));
    }

    /// <summary>
    /// Mirrors RefuerzoPositivo with the negative object and audio; tecla2Activa is already false
    /// from the key-2 press.
    /// </summary>
    private void RefuerzoNegativo()
    {
        gAltavoz.SetActive(false);
        Destroy(panel);
        panelGrabacion.SetActive(false);

        rNegativo = Instantiate(refuerzoNegativo);
        rNegativo.SetActive(true);

        audioRefuerzoNeg.Play();
        StartCoroutine(EsperarRefuerzo(4f, rNegativo));
    }

    /// <summary>
    /// Waits a fixed 4 seconds, regardless of audio length, before removing the object, logging the
    /// exit and freeing the next action.
    /// </summary>
    IEnumerator EsperarRefuerzo(float tiempo, GameObject refuerzo)
    {
        yield return new WaitForSeconds(tiempo);

        Destroy(refuerzo);
        refuerzo.SetActive(false);
        
        Escritor.Instance.save(d.getDiccionario("Salida_Dinamica"), nombreDinamica);
        interactable.setFlagSiguienteAccion(true);


    }

    /// <summary>
    /// Ending used when no negative reinforcement object is shown; the speaking animation is
    /// stopped here.
    /// </summary>
    IEnumerator EsperarRefuerzoNegativo(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);

        Destroy(panel);
        panelGrabacion.SetActive(false);
        locutor.setEstado("PersonajeHablando", false);
        Escritor.Instance.save(d.getDiccionario("Salida_Dinamica"), nombreDinamica);
        interactable.setFlagSiguienteAccion(true);
    }

    public bool enIntervencion()
    {
        return this.intervencion;
    }

    public string getNombreDinamica()
    {
        return nombreDinamica;
    }


    public void setNombreDinamica(string nombreDinamica)
    {
        this.nombreDinamica = nombreDinamica;
    }

    public void setLocutor(Animaciones locutor)
    {
        this.locutor = locutor;
    }

    /// <summary>
    /// getFlag and setFlag read and write tecla1Activa, the key-1 arming flag.
    /// </summary>
    public bool getFlag()
    {
        return this.tecla1Activa;
    }

    public void setFlag(bool estado)
    {
        this.tecla1Activa = estado;
    }

}
