/*
 * Pause button: when pausing is enabled, each click toggles between paused and running. Pausing
 * spawns the pause menu, pauses the assigned music, freezes scaled time and logs the event.
 * Resuming destroys that menu, plays the music again, restores normal time and logs the event.
 */
using UnityEngine;

public class Pausa : MonoBehaviour
{    
    [SerializeField]
    private GameObject menuPausa;
    private GameObject pausa;
    private AudioSource sonido;
    private bool botonPausa;
    private bool pausaActiva;
    private Animator animator;

    private Diccionario d = new Diccionario();

    private void Start()
    {
    }

    public void setPausaActiva(bool estado)
    {
        pausaActiva = estado;
    }

    public void setAudio(AudioSource sonido)
    {
        this.sonido = sonido;
    }
    public void setEstado(string texto, bool estado)
    {
        animator = GetComponent<Animator>();
        animator.SetBool(texto, estado);
    }

    void OnMouseDown()
    {
        // While pausing is disabled, the toggle is not flipped and neither branch below runs, so
        // clicks do nothing.
        if (pausaActiva)
        {
            botonPausa = !botonPausa;
        }


        if (botonPausa && pausaActiva)
        {
            Debug.Log("Juego Parado");
            pausa = Instantiate(menuPausa);

            //Para el sonido actual
            if (sonido != null)
            {
                Debug.Log("Sonido Parado");
                sonido.Pause();
            }


            // A timeScale of 0 halts every scaled-time update and WaitForSeconds coroutine in the
            // game, not just this object.
            Time.timeScale = 0f;
            Escritor.Instance.save(d.getDiccionario("Pausa"), "Game_Log");

        }
        if (!botonPausa && pausaActiva)
        {
            Debug.Log("Juego Reanudado");
            Destroy(pausa);
            if (sonido != null)
            {
                Debug.Log("Sonido Reanudado");
                sonido.Play();
            }              

            Time.timeScale = 1f;
            Escritor.Instance.save(d.getDiccionario("Reanudado"), "Game_Log");
        }
    }
}
