/*
 * Drives a scene sequence from a polling Update. Sara speaks first, then the character plays the
 * intro, and then the recording panel opens with the help audio. Each step starts once the
 * previous clip stops playing, and one-shot flags make it fire only once. Keys 1 and 2 call the
 * correct and incorrect recording handlers. The incorrect one swaps panels and keeps the character
 * talking for the length of the fail clip.
 */
using System.Collections;
using UnityEngine;

public class Dinamicas : MonoBehaviour
{
    [SerializeField]
    private Sara sara;
    [SerializeField]
    private Personaje personaje;

    [SerializeField]
    private Micro microIncorrecta;
    [SerializeField]
    private Micro microCorrecta;
    [SerializeField]
    private Altavoz altavoz;

    private bool audioSara1Acabado;
    private bool audioLoro1Acabado;
    private bool audioGrabacion1;

    [SerializeField]
    private AudioSource audioSara1;
    [SerializeField]
    private AudioSource audioIntro3_1;
    [SerializeField]
    private AudioSource ayuda;
    [SerializeField]
    private AudioSource fallo1;


    [SerializeField]
    private GameObject panelGrabacion;
    [SerializeField]
    private GameObject panelGrabacionIncorrecta;


    /// <summary>
    /// Scene lookups replace whatever the inspector assigned. Sara's clip then starts so that the
    /// first Update sees it playing.
    /// </summary>
    private void Start()
    {
         sara = FindObjectOfType<Sara>();
        personaje = FindObjectOfType<Personaje>();
        microCorrecta = FindObjectOfType<Micro>();
        microIncorrecta = FindObjectOfType<Micro>();
        altavoz = FindObjectOfType<Altavoz>();
        IntervencionSara1();
    }

    private void Update()
    {
        // Depends on audioSara1 already playing from Start; otherwise this step would fire on the
        // first frame.
        if (!audioSara1.isPlaying && !audioSara1Acabado) {
            audioSara1Acabado = true;
            sara.setHablarFalse();

            Dinamica3_1();
        }

        // Gated on audioSara1Acabado, so the intro is not taken as finished before Dinamica3_1 has
        // played it.
        if (audioSara1Acabado && !audioIntro3_1.isPlaying&& !audioLoro1Acabado)
        {
            audioLoro1Acabado = true;
            personaje.setHablarFalse();

            Grabacion1();
        }

        if (Input.GetKeyDown("1")) { 
        
            GrabacionCorrecta();
        }
        if (Input.GetKeyDown("2"))
        {

            GrabacionIncorrecta();
        }
    }

    private void IntervencionSara1() {

        sara.setHablarTrue();
        audioSara1.Play();
    }

    private void Dinamica3_1() {

        personaje.setHablarTrue();
        audioIntro3_1.Play();
    }

    private void Grabacion1() {

        panelGrabacion.SetActive(true);
        ayuda.Play();
    }

    private void GrabacionCorrecta() { 
    }

    /// <summary>
    /// Swaps the recording panel for the incorrect one and plays the fail audio; the character
    /// talks until it ends.
    /// </summary>
    private void GrabacionIncorrecta() {
        panelGrabacion.SetActive(false);
        personaje.setHablarTrue();
        panelGrabacionIncorrecta.SetActive(true);
        fallo1.Play();
        StartCoroutine(EsperarFallo(fallo1.clip.length));
    }

    /// <summary>
    /// Waits in scaled time for the given length, then calls setHablarFalse.
    /// </summary>
    IEnumerator EsperarFallo(float tiempo) {
        yield return new WaitForSeconds(tiempo);
        personaje.setHablarFalse();
    }
}
