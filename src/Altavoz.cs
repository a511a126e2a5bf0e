/*
 * Makes a clickable speaker that plays its assigned audio when playback is allowed. Each click
 * logs an event through Escritor. It also holds the microphone and the comprehension dynamic off
 * until a coroutine has waited the clip's length. Collaborators arrive through the setters. Update
 * copies the current dynamic's name every frame so it can be passed to Escritor with each event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;
public class Altavoz : MonoBehaviour
{
    private AudioSource audio;
    private Animator animator;
    private bool reproducir;
    private Micro micro;
    private Boton boton;
    private DinamicaComprension dc;
    private DinamicaProduccion dp;
    
    private string nombreDinamica;
    private Diccionario d = new Diccionario();

    /// <summary>
    /// If both dynamics are set, the production name wins because it is read last. If neither is
    /// set, the value from setNombreDinamica is kept.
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

    public void OnMouseDown()
    {
        // Clicks do nothing until setReproducir(true) has been called.
        if (reproducir)
        {
            if (dc != null)
            {
                dc.EstadoDesactivado();
            }
               
            // All three micro flags go false here, and EsperarGrabacion sets them back to true
            // after the clip.
            if (micro != null) { 
                
                micro.setConectado(false);
                micro.setPulsado(false);
                micro.setDisponible(false);
            }
            audio.Play();

            //Guarda el evento
            
            Debug.Log("OnMouse," + nombreDinamica);
            // Escritor.save uses nombreDinamica only to name a new file on entry events. This
            // click is therefore added to the file opened by the last entry event.
            Escritor.Instance.save(d.getDiccionario("Click_Altavoz"), nombreDinamica);

            // Waits the clip's length in seconds, so setAudio must have given a source with a
            // clip. WaitForSeconds uses scaled time. A wait from an earlier click is dropped.
            StopAllCoroutines();
            StartCoroutine(EsperarGrabacion(audio.clip.length));

        }
        
        
    }

    IEnumerator EsperarGrabacion(float tiempo) {
        yield return new WaitForSeconds(tiempo);

        if (micro != null) { 
        
            micro.setConectado(true);
            micro.setPulsado(true);
            micro.setDisponible(true);
        }
        if (dc != null)
        {
            dc.EstadoActivado();
        }
    }

    public void setReproducir(bool estado) {

        reproducir = estado;
    }

    public bool getReproducir() { 
    
        return reproducir;
    }

    public void setAudio(AudioSource nuevoAudio)
    {
        audio = nuevoAudio;
    }

    /// <summary>
    /// Fetches the Animator again on every call, so it needs an Animator on the same GameObject.
    /// </summary>
    public void setConectado(bool estado) {
        animator = GetComponent<Animator>();
        animator.SetBool("altavozConectado", estado);
    }

    public void setMicro(Micro micro) { 
        this.micro = micro;
    }

    public void setBoton(Boton boton) {
        this.boton = boton;
    }

    public Altavoz getAltavoz() { 
        return this;
    }

    public void setDinamicaComprension(DinamicaComprension dc) { 
    
        this.dc = dc;
    }

    public void setDinamicaProduccion(DinamicaProduccion dp) { 
    
        this.dp = dp;
    }

    public void setNombreDinamica(string nombre)
    {

        nombreDinamica = nombre;
    }

}
