/*
 * Holds a button's active and pressed flags for other code to poll. A click on an active button
 * marks it pressed and calls EstadoDesactivado on the dynamic given to setDinamicaComprension.
 * pulsado stays true until setPulsado clears it.
 */
using UnityEngine;

using Newtonsoft.Json;

public class Boton : MonoBehaviour
{
    private Animator animator;
    private bool pulsado;
    private bool activo;
    private DinamicaComprension dc;
    

    public void setActivo(bool activo) {
        this.activo = activo;
    }

    public bool getActivo() { 
        return activo;
    }

    public bool getPulsado() {
        return pulsado;
    }

    public void setPulsado(bool estado) {
        pulsado = estado;
    }

    private void OnMouseDown()
    {

        // Inactive buttons ignore clicks and leave pulsado unchanged.
        if (activo)
        {
            pulsado = true;
            dc.EstadoDesactivado();
        }
    }

    public void setAnimacion(string texto, bool estado)
    {
        animator = GetComponent<Animator>();
        animator.SetBool(texto, estado);
    }

    public void setDinamicaComprension(DinamicaComprension dc) { 
    
        this.dc = dc;
    }
}
