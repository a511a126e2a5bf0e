using UnityEngine;

public class VistaBotones : MonoBehaviour
{
    
    public GameObject botonAudio;
    public GameObject botonGrabar;
    public GameObject botonSkip;

    /// <summary>
    /// Only botonAudio and botonGrabar are checked. botonSkip is used unchecked.
    /// </summary>
    void Start()
    {
        // Verificar si se ha asignado un objeto RawImage a la variable
        if (botonAudio == null)
        {
            Debug.LogError("No se ha asignado un objeto RawImage.");
            // Disabling the script stops Unity's callbacks, but BotonesEnabled can still be
            // called.
            enabled = false; // Desactivar el script si no se ha asignado el objeto
            return;
        }
        
        // Verificar si se ha asignado un objeto RawImage a la variable
        if (botonGrabar == null)
        {
            Debug.LogError("No se ha asignado un objeto RawImage.");
            enabled = false; // Desactivar el script si no se ha asignado el objeto
            return;
        }
    }

    /// <summary>
    /// Turns the record, play and skip buttons on or off together. The two buttons need an Animator
    /// and a FuncionBoton, and skip needs a BoxCollider2D.
    /// </summary>
    public void BotonesEnabled(bool activos)
    {
        //Buscamos los componentes Animator en los que poder cambiar los parámetros
        Animator animatorMicro = botonGrabar.GetComponent<Animator>();
        animatorMicro.SetBool("MicroConectado", activos);
        // The pressed state is always reset, so the mic never shows as pressed after a toggle.
        animatorMicro.SetBool("MicroPulsado", false);
        botonGrabar.GetComponent<FuncionBoton>().SetFlagAcierto(activos);

        Animator animatorAltavoz = botonAudio.GetComponent<Animator>();
        animatorAltavoz.SetBool("altavozConectado", activos);
        botonAudio.GetComponent<FuncionBoton>().SetFlagAcierto(activos);

        botonSkip.GetComponent<BoxCollider2D>().enabled = activos;
    }
}
