/*
 * Drives a scripted exchange: Act plays an intro while the presenter animates as talking, and
 * Update then polls the audio sources each frame to move from step to step. Once the intro ends,
 * the help audio plays and the recording panel opens. Key 1 closes the panel and lets the
 * Interactable go on. Key 2 plays two failure clips in turn and then hands altavoz1 to the
 * speaker. The empiezaAudio flags link each Play call to the poll that notices its end.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Dinamica3_2 : Actions
{

    [SerializeField]
    private Interactable interactable;

    //audios
    [SerializeField]
    private AudioSource audioIntro;
    [SerializeField]
    private AudioSource audioAyuda;
    [SerializeField]
    private AudioSource audioFallo1;
    [SerializeField]
    private AudioSource audioFallo1_1;
    [SerializeField]
    private AudioSource altavoz1;
    /// <summary>
    /// Each flag is raised right after its clip's Play call and cleared by Update as soon as it
    /// sees that clip stopped, so each follow-up step runs once per Play.
    /// </summary>
    private bool empiezaAudioIntro;
    private bool empiezaAudioAyuda;
    private bool empiezaAudioFallo1;
    private bool empiezaAudioFallo1_1;
    /// <summary>
    /// tecla1Activa and tecla2Activa are raised only in SegundaIntervencion, so keys 1 and 2 do
    /// nothing until the recording panel is shown.
    /// </summary>
    private bool tecla1Activa;
    private bool tecla2Activa;

    //flags
    [SerializeField]
    int numRepeticiones;
    [SerializeField]
    private bool mostrarRefuerzoNegativo;
    [SerializeField]
    private bool mostrarRefuerzoPositivo;
    [SerializeField]
    private bool reproducirFrase;
    [SerializeField]
    private bool mostrarFrase;
    [SerializeField]
    private int dificultad;

    [SerializeField]
    private Animaciones locutor;

    //frase
    [SerializeField]
    private GameObject panelGrabacionTexto;

    [SerializeField]
    private Micro micro;
    [SerializeField]
    private Altavoz altavoz;


    void Update()
    {
        if (!audioIntro.isPlaying && empiezaAudioIntro)
        {
            empiezaAudioIntro = false;
            //se activa el panel de grabacion de texto
            SegundaIntervencion();
        }
        // Each key clears its own flag before acting, so pressing it again does nothing. Key 1
        // stays live after a key 2 press, so the right answer can still be given after the failure
        // clips.
        if (Input.GetKeyDown("1") && tecla1Activa)
        {
            tecla1Activa = false;
            GrabacionCorrecta();
        }
        if (Input.GetKeyDown("2") && tecla2Activa)
        {
            tecla2Activa = false;
            GrabacionIncorrecta();
        }
        if (empiezaAudioFallo1 && !audioFallo1.isPlaying) 
        {
            empiezaAudioFallo1 = false;
            GrabacionIncorrectaContinuacion();
        }
        // End of the failure chain: the presenter stops talking, and the speaker component is
        // given altavoz1 and told to play it.
        if (empiezaAudioFallo1_1 && !audioFallo1_1.isPlaying)
        {
            empiezaAudioFallo1_1 = false;
            locutor.setEstado("PersonajeHablando", false);
            altavoz.setAudio(altavoz1); // Se prepara el audio del altavoz
            altavoz.setReproducir(true);
        }



    }

    public override void Act()
    {
        PrimeraIntervencion();   

    }
    public void PrimeraIntervencion()
    {
        empiezaAudioIntro = true;
        audioIntro.Play();
        locutor.setEstado("PersonajeHablando", true);
    }
    public void SegundaIntervencion()
    {
        locutor.setEstado("PersonajeHablando", false);
        audioAyuda.Play();

        panelGrabacionTexto.SetActive(true);
        tecla1Activa = true;
        tecla2Activa = true;
    }
    private void GrabacionIncorrecta()
    {
        //el superpersonaje dice q no podemos poner string vacios
        locutor.setEstado("PersonajeHablando", true);
        audioFallo1.Play();
        empiezaAudioFallo1=true;
    }
    private void GrabacionIncorrectaContinuacion()
    {
        audioFallo1_1.Play();
        empiezaAudioFallo1_1 = true;
    }
    /// <summary>
    /// Hiding the panel and raising the Interactable flag are the only steps of a correct answer;
    /// no clip is played here.
    /// </summary>
    private void GrabacionCorrecta()
    {
        panelGrabacionTexto.SetActive(false);
        interactable.setFlagSiguienteAccion(true);
    }
}
