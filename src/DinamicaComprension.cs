/*
 * Runs a two-choice listening exercise. Act clones the two option prefabs, and Inicializar wires
 * their Panel, Altavoz and Boton children back to this component. A chain of coroutines then
 * presents option 1, option 2, the help audio, the speakers and the buttons before making both
 * choices clickable; each step waits for the previous clip or for a fixed 2 s. Update polls the
 * buttons: option 2's button is scored correct and ends the exercise, while option 1's is scored
 * incorrect and goes to RespuestaIncorrecta. RespuestaIncorrecta counts down numRepeticiones to
 * choose the failure audio and which options come back afterwards. Each event is saved through
 * Escritor under nombreDinamica.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
public class DinamicaComprension : Actions
{

    [SerializeField]
    private Interactable interactable;

    //audios
    [SerializeField]
    private AudioSource audioIntro;
    [SerializeField]
    private AudioSource audioOpcion1;
    [SerializeField]
    private AudioSource audioOpcion2;
    [SerializeField]
    private AudioSource audioAyuda;
    [SerializeField]
    private AudioSource audioFallo1;
    [SerializeField]
    private AudioSource audioFallo2;
    [SerializeField]
    private AudioSource audioAcierto;



    //variables
    //para el inventario
    private int i;
    //para los guardados
    private Diccionario d = new Diccionario();
    private bool inventarioActivo;
    /// <summary>
    /// Gate for Update: button presses are ignored until EsperarTerminaAyuda raises it at the end
    /// of the presentation chain.
    /// </summary>
    private bool panelActivo;
    //Para identificar la dinamica que se guarda
    [SerializeField]
    private string nombreDinamica;


    [SerializeField]
    int numRepeticiones;

    [SerializeField]
    private int dificultad;


    [SerializeField]
    private Animaciones locutor;

    /// <summary>
    /// opcion_1 and opcion_2 are the templates cloned by Act; opcion1 and opcion2 hold the live
    /// clones that Opcion1 shows and RespuestaCorrecta destroys.
    /// </summary>
    [SerializeField]
    public GameObject opcion_1;
    [SerializeField]
    public GameObject opcion_2;
    private GameObject opcion1;
    private GameObject opcion2;
    /// <summary>
    /// Child transforms of the clones, filled by Inicializar; every step after Act reaches an
    /// option's panel, speaker and button through these.
    /// </summary>
    public Transform panelOpcion1;
    public Transform panelOpcion2;
    public Transform botonOpcion1;
    public Transform botonOpcion2;
    public Transform altavozOpcion1;
    public Transform altavozOpcion2;

    public string getNombreDinamica()
    {
        return nombreDinamica;
    }
    public Transform getBoton1()
    {
        return this.botonOpcion1;
    }
    public Transform getBoton2()
    {
        return this.botonOpcion2;
    }
    public void setPanelActivo(bool estado)
    {
        this.panelActivo = estado;
    }
    public void setNombreDinamica(string nombre)
    {
        this.nombreDinamica = nombre;
    }

    public void setAudioFallo2(AudioSource audio)
    {
        this.audioFallo2 = audio;
    }

    /// <summary>
    /// numRepeticiones is the counter RespuestaIncorrecta decrements, so the value set before the
    /// first wrong answer decides which failure branches are reached.
    /// </summary>
    public void setNumRepeticiones(int num)
    {
        this.numRepeticiones = num;
    }

    public int getNumRepeticiones()
    {
        return this.numRepeticiones;
    }

    /// <summary>
    /// Must run before Update or any coroutine touches the options. It looks up children named
    /// exactly Panel, Altavoz and Boton; a missing child makes Find return null, and the
    /// GetComponent calls that follow then throw.
    /// </summary>
    public void Inicializar( GameObject opcion1, GameObject opcion2)
    {

        Transform p1 = opcion1.transform;
        Transform p2 = opcion2.transform;
        
        this.panelOpcion1 = p1.Find("Panel");
        this.altavozOpcion1 = p1.Find("Altavoz");
        this.botonOpcion1 = p1.Find("Boton");
        this.panelOpcion2 = p2.Find("Panel");
        this.altavozOpcion2 = p2.Find("Altavoz");
        this.botonOpcion2 = p2.Find("Boton");

        
        // Each speaker gets the same AudioSource that Opcion1 or EsperarOpcion1 plays when
        // presenting that option.
        altavozOpcion1.GetComponent<Altavoz>().setAudio(this.audioOpcion1);
        altavozOpcion2.GetComponent<Altavoz>().setAudio(this.audioOpcion2);

        
        // The two buttons and two speakers get a reference back to this component, and their
        // ManoCursor components start off until EsperarTerminaAyuda turns them on at the end of
        // the presentation.
        botonOpcion1.GetComponent<Boton>().setDinamicaComprension(this);
        botonOpcion2.GetComponent<Boton>().setDinamicaComprension(this);
        altavozOpcion1.GetComponent<Altavoz>().setDinamicaComprension(this);
        altavozOpcion2.GetComponent<Altavoz>().setDinamicaComprension(this);

        //desactivar la mano de los botones y los altavoces
        botonOpcion1.GetComponent<ManoCursor>().setActivo(false);
        botonOpcion2.GetComponent<ManoCursor>().setActivo(false);
        altavozOpcion1.GetComponent<ManoCursor>().setActivo(false);
        altavozOpcion2.GetComponent<ManoCursor>().setActivo(false);


    }

    


    public void Update()
    {
        // A press is consumed by resetting the button's pulsado flag, so one click is handled
        // once; both checks also need panelActivo.
        if (botonOpcion1.GetComponent<Boton>().getPulsado() && panelActivo)
        {
            // Resets the mouse cursor to the default image before reacting to the click.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
            botonOpcion1.GetComponent<Boton>().setPulsado(false);
            // Option 1's button is the wrong answer; its entry is saved before RespuestaIncorrecta
            // changes any state.
            Escritor.Instance.save(d.getDiccionario("Boton_Incorrecto"), nombreDinamica);
            Debug.Log("Dentro Opcion1");
            RespuestaIncorrecta();
        }
        if (botonOpcion2.GetComponent<Boton>().getPulsado() && panelActivo)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
            botonOpcion2.GetComponent<Boton>().setPulsado(false);
            // Option 2's button is the right answer; its entry is saved before RespuestaCorrecta
            // destroys the options.
            Escritor.Instance.save(d.getDiccionario("Boton_Correcto"), nombreDinamica);
            RespuestaCorrecta();
        }
    }

    /// <summary>
    /// The clones must exist before Inicializar looks up their children. Inicializar must also
    /// finish before the coroutine chain started by PrimeraIntervencion uses the cached transforms.
    /// </summary>
    public override void Act()
    {
        opcion1 = Instantiate(opcion_1);
        opcion2 = Instantiate(opcion_2);
        Inicializar(opcion1, opcion2);

        PrimeraIntervencion();   
    }

    public void PrimeraIntervencion()
    {
        Escritor.Instance.save(d.getDiccionario("Entrada_Comprension"), nombreDinamica);
        audioIntro.Play();
        locutor.setEstado("PersonajeHablando", true);
        // Waits exactly the clip's length rather than polling isPlaying; audioIntro needs a clip
        // assigned, or clip.length throws.
        StartCoroutine(EsperaPrimeraIntervencion(audioIntro.clip.length));
    }

    public IEnumerator EsperaPrimeraIntervencion(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);
        Opcion1();
       
    }

    /// <summary>
    /// Start of the presentation: both clones are shown, but only option 1's statement panel is
    /// animated in while its clip plays.
    /// </summary>
    private void Opcion1()
    {
        locutor.setEstado("PersonajeHablando", false);
        audioOpcion1.Play();
        opcion1.SetActive(true);
        opcion2.SetActive(true);
        //mostrar opcion
        panelOpcion1.GetComponent<Animaciones>().setEstado("PanelEnunciado", true);
        StartCoroutine(EsperarOpcion1(audioOpcion1.clip.length));

    }
    
    /// <summary>
    /// Swaps the statement panels at the end of audioOpcion1: option 1's panel hides as option 2's
    /// panel shows.
    /// </summary>
    private IEnumerator EsperarOpcion1(float tiempo){
        yield return new WaitForSeconds(tiempo);
        
        //desaparece
        panelOpcion1.GetComponent<Animaciones>().setEstado("PanelEnunciado", false);
        audioOpcion2.Play();
        //se inicia la corrutina para las segundas ayudas
        panelOpcion2.GetComponent<Animaciones>().setEstado("PanelEnunciado", true);
        StartCoroutine(EsperarOpcion2(audioOpcion2.clip.length));
    }

    private IEnumerator EsperarOpcion2(float tiempo){
        yield return new WaitForSeconds(tiempo);
        
        //desaparece
        panelOpcion2.GetComponent<Animaciones>().setEstado("PanelEnunciado", false);
        // The help clip starts here, and the steps that follow run on fixed 2 s delays, not on the
        // help clip's length.
        audioAyuda.Play();
        //se inicia la corrutina para los altavoces
        StartCoroutine(EsperarAyudaAltavoz(2f));
    }

    /// <summary>
    /// Speakers are connected and started together, and the buttons follow 2 s later. Worked
    /// timing: with a 4 s intro and 3 s option clips, the speakers start at 12 s, the buttons
    /// animate at 14 s and answers are accepted from 16 s.
    /// </summary>
    private IEnumerator EsperarAyudaAltavoz(float tiempo){
        yield return new WaitForSeconds(tiempo);

        //altavoces
        altavozOpcion1.GetComponent<Altavoz>().setConectado(true);
        altavozOpcion2.GetComponent<Altavoz>().setConectado(true);

        altavozOpcion1.GetComponent<Altavoz>().setReproducir(true);
        altavozOpcion2.GetComponent<Altavoz>().setReproducir(true);

        // BOTONES
        //se inicia la corrutina para los botones
        StartCoroutine(EsperarAyudaBoton(2f));
    }

    private IEnumerator EsperarAyudaBoton(float tiempo){
        yield return new WaitForSeconds(tiempo);
        //BOTONES
        botonOpcion1.GetComponent<Boton>().setAnimacion("BotonActivado", true);
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonActivado", true);
        //se inicia la corrutina para los botones
        StartCoroutine(EsperarTerminaAyuda(2f));
    }

    /// <summary>
    /// Last step of the presentation: both options become selectable, and Update starts reading
    /// presses only once panelActivo is set here.
    /// </summary>
    private IEnumerator EsperarTerminaAyuda(float tiempo){
        yield return new WaitForSeconds(tiempo);
        //BOTON
        botonOpcion1.GetComponent<Boton>().setAnimacion("BotonResaltado", true);
        botonOpcion1.GetComponent<Boton>().setActivo(true);
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonResaltado", true);//cursor
        botonOpcion2.GetComponent<Boton>().setActivo(true);
        //panel
        panelOpcion1.GetComponent<Animaciones>().setEstado("PanelSeleccionable", true);//cursor
        panelOpcion2.GetComponent<Animaciones>().setEstado("PanelSeleccionable", true);//cursor
        panelActivo = true;
        //mano
        botonOpcion1.GetComponent<ManoCursor>().setActivo(true);
        botonOpcion2.GetComponent<ManoCursor>().setActivo(true);
        //altavoz
        altavozOpcion1.GetComponent<ManoCursor>().setActivo(true);
        altavozOpcion2.GetComponent<ManoCursor>().setActivo(true);

    }

    /// <summary>
    /// Each wrong answer lowers numRepeticiones by one, and the new value picks the branch. Example
    /// starting from 3: the first mistake gives 2 (presenter talks, audioFallo1), the second gives
    /// 1 and the third gives 0 (audioFallo2), and a fourth gives -1, which also marks option 1 with
    /// PanelError. Values below -1 match no branch, so no audio plays and EsperarError is not
    /// started.
    /// </summary>
    public void RespuestaIncorrecta()
    {
        //se restan las repeticiones
        numRepeticiones--;

        if (numRepeticiones == 2)
        {
            locutor.setEstado("PersonajeHablando", true);
        }
        //hay que desactivar el panel del boton1, el altavoz1 y el boton1
        panelOpcion1.GetComponent<Animaciones>().setEstado("PanelSeleccionable", false);
        panelOpcion2.GetComponent<Animaciones>().setEstado("PanelSeleccionable", false);
        //quitarle el cursor
        EstadoDesactivado();
        
        if (numRepeticiones == 2)
        {
            
            audioFallo1.Play();
            //se inicia la corrutina para esperar a la segunda intervencion
            StartCoroutine(EsperarError(audioFallo1.clip.length));
        }
        else if (numRepeticiones == 1 || numRepeticiones == 0)
        {
            audioFallo2.Play();
            //se inicia la corrutina para esperar a la tercera intervencion
            StartCoroutine(EsperarError(audioFallo2.clip.length));
        }
        else if (numRepeticiones == -1)
        {
            audioFallo2.Play();
            // Option 2's statement panel is hidden and option 1 is shown in its error state.
            panelOpcion2.GetComponent<Animaciones>().setEstado("PanelEnunciado", false);
            panelOpcion1.GetComponent<Animaciones>().setEstado("PanelError", true);
            StartCoroutine(EsperarError(audioFallo2.clip.length));
        }

    }

    /// <summary>
    /// Runs once the failure clip's length has passed. It stops the presenter and re-enables option
    /// 2, the correct one, including its speaker, which plays its clip again.
    /// </summary>
    private IEnumerator EsperarError(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);
        locutor.setEstado("PersonajeHablando", false);
       
        //se destaca la opcion correcta....................
        //panel
        panelOpcion2.GetComponent<Animaciones>().setEstado("PanelSeleccionable", true);
        //boton
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonResaltado", true);
        botonOpcion2.GetComponent<Boton>().setActivo(true);
        //mano
        botonOpcion2.GetComponent<ManoCursor>().setActivo(true);
        //altavoz
        altavozOpcion2.GetComponent<Altavoz>().setConectado(true);
        altavozOpcion2.GetComponent<Altavoz>().setReproducir(true);
        altavozOpcion2.GetComponent<ManoCursor>().setActivo(true);
        //hacemos accesible las opciones del primer cuadro
        if(numRepeticiones > 0){
            // Option 1 comes back only while numRepeticiones is above zero; at 0 or -1 only the
            // correct option can be chosen.
            panelOpcion1.GetComponent<Animaciones>().setEstado("PanelSeleccionable", true);
            //boton
            botonOpcion1.GetComponent<Boton>().setAnimacion("BotonResaltado", true);
            botonOpcion1.GetComponent<Boton>().setActivo(true);
            //mano
            botonOpcion1.GetComponent<ManoCursor>().setActivo(true);
            //altavoz
            altavozOpcion1.GetComponent<Altavoz>().setConectado(true);
            altavozOpcion1.GetComponent<Altavoz>().setReproducir(true);
            altavozOpcion1.GetComponent<ManoCursor>().setActivo(true);
        }
       

    }


    /// <summary>
    /// Both clones are hidden and then destroyed; Act would have to clone new ones for the options
    /// to appear again.
    /// </summary>
    public void RespuestaCorrecta()
    {
        opcion1.SetActive(false);
        opcion2.SetActive(false);
        Destroy(opcion1);
        Destroy(opcion2);
        // Lets the Interactable move on to its next action. Update stops here, since the buttons
        // it checks are destroyed.
        interactable.setFlagSiguienteAccion(true);
        enabled = false;


    }

    /// <summary>
    /// Turns on the buttons, speakers and ManoCursor components of both options in one call, and
    /// also sets the BotonActivado and BotonResaltado animations.
    /// </summary>
    public void EstadoActivado(){
        Debug.Log("Dentro de Activado");
        botonOpcion1.GetComponent<Boton>().setActivo(true);
        botonOpcion1.GetComponent<Boton>().setAnimacion("BotonActivado", true);
        botonOpcion1.GetComponent<Boton>().setAnimacion("BotonResaltado",true);
        botonOpcion2.GetComponent<Boton>().setActivo(true);
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonActivado", true);
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonResaltado",true);

        //Activar el altavoz
        altavozOpcion1.GetComponent<Altavoz>().setConectado(true);
        altavozOpcion1.GetComponent<Altavoz>().setReproducir(true);
        altavozOpcion2.GetComponent<Altavoz>().setConectado(true);
        altavozOpcion2.GetComponent<Altavoz>().setReproducir(true);
        //Activar la mano
        botonOpcion1.GetComponent<ManoCursor>().setActivo(true);
        botonOpcion2.GetComponent<ManoCursor>().setActivo(true);
        altavozOpcion1.GetComponent<ManoCursor>().setActivo(true);
        altavozOpcion2.GetComponent<ManoCursor>().setActivo(true);
    }

    /// <summary>
    /// Turns off every button, speaker and ManoCursor of both options; RespuestaIncorrecta calls it
    /// so that no control reacts during the failure audio.
    /// </summary>
    public void EstadoDesactivado(){
        Debug.Log("Dentro de Desactivado");
        botonOpcion1.GetComponent<Boton>().setActivo(false);
        botonOpcion1.GetComponent<Boton>().setAnimacion("BotonResaltado",false);
        botonOpcion1.GetComponent<Boton>().setAnimacion("BotonActivado", false);
        botonOpcion1.GetComponent<ManoCursor>().setActivo(false);
        botonOpcion2.GetComponent<Boton>().setActivo(false);
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonResaltado",false);
        botonOpcion2.GetComponent<Boton>().setAnimacion("BotonActivado", false);
        botonOpcion2.GetComponent<ManoCursor>().setActivo(false);
        altavozOpcion1.GetComponent<Altavoz>().setConectado(false);
        altavozOpcion1.GetComponent<Altavoz>().setReproducir(false);
        altavozOpcion1.GetComponent<ManoCursor>().setActivo(false);
        altavozOpcion2.GetComponent<Altavoz>().setConectado(false);
        altavozOpcion2.GetComponent<Altavoz>().setReproducir(false);
        altavozOpcion2.GetComponent<ManoCursor>().setActivo(false);
    }

}
