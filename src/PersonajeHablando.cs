using System;
using UnityEngine;

/// <summary>
/// Plays a clip with the speaking animation, and hands over to the next action when the clip stops.
/// </summary>
public class PersonajeHablando : Actions                                          //componente que será el que haga que el locutor hable la primera vez
{
    [SerializeField] private AudioSource audio;
    [SerializeField] private Interactable interactable;
    private bool empiezaAudio = false;
    [SerializeField] private Animaciones locutor;
    [SerializeField] private String nombreAnimacion;


    private void Update()
    {
        // empiezaAudio keeps this from firing before Act. A source with no clip is not playing, so
        // it advances on the next frame.
        if (!audio.isPlaying && empiezaAudio)                                              //Una vez termina el audio cambiamos el flag de interactable para que pueda ejecutarse la siguiente acción
        {
            empiezaAudio = false;
            locutor.setEstado(nombreAnimacion, false);          //locutor deja de hablar
            interactable.setFlagSiguienteAccion(true);

        }
    }
    public override void Act()
    {
        
        empiezaAudio = true;
        audio.Play();
        
        locutor.setEstado(nombreAnimacion, true); //locutor empieza hablar
        
    }
}
