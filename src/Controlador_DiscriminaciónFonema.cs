/*
 * Runs a phoneme-sorting drag activity: it takes the correct and incorrect word lists from
 * StringListManager, shuffles them onto the draggable images with matching labels and audio, and
 * reacts each time an image is dropped. The drop event from ArrastrarObjeto first runs
 * ComprobarPosiciones, which shows the end panel once every image sits in an acceptable box, and
 * then Sonido, which plays a hit or miss sound and reveals hints after errors. ActivacionTextoFin
 * is a toggle shared by completion, Skip and Reiniciar. Reiniciar re-runs FlujoPrincipal, so
 * everything in it must tolerate being run again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.TextCore.Text;
using System.Net.NetworkInformation;
using static ControladorGeneradorOpciones;

/*
 * Controlador de la actividad Discriminación de Fonemas, gestiona todo lo relacionado con la disposición y colocación de las imagenes
 * en los tres contenedores (Caja1, Caja2 y No sé), la reproducción de los sonidos, la función del boton Skip, la adquisición de 
 * las imágenes a través de un JSON y al final de la actividad genera un texto para finalizarla con los botones correspondientes.
 */
public class Controlador_DiscriminaciónFonema : MonoBehaviour
{
    /// <summary>
    /// Index i of this array pairs with listaPalabras[i] and audiosList[i]; each element needs a
    /// SpriteRenderer, a BoxCollider2D and an ArrastrarObjeto.
    /// </summary>
    public GameObject[] imagesDisplays;
    public AudioSource audioDisplay;
    /// <summary>
    /// Only its Count is used; it sets how many images are filled in and must not exceed the sizes
    /// of imagesDisplays, listaPalabras or the merged word list.
    /// </summary>
    private List<FuncionesJSON.Direccion> imagesList = new List<FuncionesJSON.Direccion>();
    private AudioClip[] audiosList;
    /// <summary>
    /// Random permutation that maps a display index to an index in listaFonemaCorrectas.
    /// </summary>
    private int[] listaNumerosAleatorios;
    public bool actividadIndividual;
    /// <summary>
    /// Stays true only until the first FlujoPrincipal, so later restarts do not subscribe the
    /// handlers again and fire them twice per drop.
    /// </summary>
    private bool flagListener = true;
    /// <summary>
    /// Counts wrong drops; it is not reset by Reiniciar.
    /// </summary>
    private int intentos = 0;
    public GameObject[] audioButtons;
    public GameObject[] texts;

    //Poner texto en el fonema
    public TextMeshProUGUI textoFonema;

    //Palabras
    public TextMeshProUGUI[] listaPalabras;

    //TextoAcertado
    public GameObject textoAcertadoPrefab;
    /// <summary>
    /// Null whenever the end panel is not shown; ActivacionTextoFin relies on this to decide
    /// whether to create or destroy it.
    /// </summary>
    private GameObject textoAcertadoInstancia;

    /// <summary>
    /// Replaced by references to the StringListManager lists in FlujoPrincipal, so changes made
    /// here change the shared lists.
    /// </summary>
    List<Palabra> listaFonemaCorrectas = new List<Palabra>();
    List<Palabra> listaFonemaIncorrectas = new List<Palabra>();
    List<string> actividadOrder = new List<string>();
    /// <summary>
    /// Assigned the shared list in Start, so names added by Skip are visible to any other code
    /// reading StringListManager.Instance.palabrasFalladas.
    /// </summary>
    List<string> palabrasFalladas = new List<string>();
    void Start()
    {

        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;
        // Falls back to the phoneme "p" and stores it, so later reads of the key in this activity
        // all get the same value.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema")))
        {
            Debug.Log("No se ha elegido fonema");
            PlayerPrefs.SetString("fonema", "p");
        }
        textoFonema.text = PlayerPrefs.GetString("fonema");

        // Hint controls start hidden; Sonido reveals the texts after the first error and the audio
        // buttons after the second.
        foreach (GameObject audioButton in audioButtons) {
            audioButton.SetActive(false);
        }
        foreach (GameObject text in texts) {
            text.SetActive(false);
        }

        FlujoPrincipal();

    }

    //Flujo principal del programa
    void FlujoPrincipal()
    {
        listaFonemaCorrectas = StringListManager.Instance.stringListDiscriminacionFonemaCorrectas;
        listaFonemaIncorrectas = StringListManager.Instance.stringListDiscriminacionFonemaIncorrectas;

        if (actividadIndividual)
        {
            ControladorGeneradorOpciones.OpcionDiscriminacionFonema(PlayerPrefs.GetString("fonema"));
        }

        // Appends the incorrect words to the correct list unless all of them are already in it, so
        // running again on restart does not append them twice; the merged list is the pool the
        // images are drawn from.
        if (listaFonemaCorrectas.Intersect(listaFonemaIncorrectas).Count() != listaFonemaIncorrectas.Count)
        {   
            listaFonemaCorrectas.AddRange(listaFonemaIncorrectas);
        }

        // Re-enabling colliders matters on restart, since completion and Skip disable dragging.
        foreach (GameObject imagesDisplay in imagesDisplays)
        {
            imagesDisplay.GetComponent<BoxCollider2D>().enabled = true;
        }
        FuncionesJSON.SetFlagTrue();
        imagesList = FuncionesJSON.SeleccionOpcionImagenes(PlayerPrefs.GetString("fonema"));
        audiosList = new AudioClip[imagesList.Count];
        

        foreach (GameObject imagesDisplay in imagesDisplays)
        {
            if (imagesDisplay == null)
            {
                Debug.LogError("Error al asignar las imagenes en el controlador.");
                this.enabled = false;
                return;
            }
        }



        // Example with 3 images: a permutation of [2,0,1] shows word 2 on display 0, word 0 on
        // display 1 and word 1 on display 2.
        listaNumerosAleatorios = new int[imagesList.Count];
        RellenarPosiciones(listaNumerosAleatorios);
        for (int i = 0; i < imagesList.Count; i++)
        {
            

            Texture2D texture = Resources.Load<Texture2D>(listaFonemaCorrectas[listaNumerosAleatorios[i]].textura);

            if (texture != null)
            {
                // The sprite rect is fixed at 500 by 500 pixels, so textures must be at least that
                // size; the texture name doubles as the word label and as the key Sonido and
                // ComprobarPosiciones compare against Palabra.nombre.
                imagesDisplays[i].GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, 500, 500), new Vector2(0.5f, 0.5f));
                listaPalabras[i].text = texture.name;

            }
            else
            {
                Debug.LogError("Error en en path de las imagenes.");
                this.enabled = false;
                return;
            }

            // Audio is stored by display index, which is what ReproducirAudio(num) expects.
            audiosList[i] = Resources.Load<AudioClip>(listaFonemaCorrectas[listaNumerosAleatorios[i]].audio);

            if (audiosList[i] == null)
            {
                Debug.LogError("Error en en path de las imagenes.");
                this.enabled = false;
                return;
            }

        }

        if (flagListener)
        {
            for (int i = 0; i < imagesDisplays.Length; i++)
            {
                // Copies the loop variable so each lambda keeps its own display index.
                int index = i;
                imagesDisplays[i].GetComponent<ArrastrarObjeto>().CambioLayer += () => ReorganizarLayers(imagesDisplays[index]);
                // Multicast delegates run in subscription order, so the placement check runs
                // before the sound for the same drop.
                imagesDisplays[i].GetComponent<ArrastrarObjeto>().ComprobarColocacion += ComprobarPosiciones;
                imagesDisplays[i].GetComponent<ArrastrarObjeto>().ComprobarColocacion += () => Sonido(imagesDisplays[index]);
            }

            flagListener = false;
        }

        return;
    }

    //Reproduce los sonidos cuando se coloca cada imagen
    void Sonido(GameObject imagen)
    {
        // Box 1 expects words absent from listaFonemaIncorrectas; box 2 expects words present in
        // it. Other container values produce no sound and count no error.
        if (imagen.GetComponent<ArrastrarObjeto>().GetContenedor() == 1)
        {
            Debug.Log(imagen.GetComponent<SpriteRenderer>().sprite.texture.name);
            if (listaFonemaIncorrectas.Exists(p => p.nombre == imagen.GetComponent<SpriteRenderer>().sprite.texture.name))
            {
                Debug.Log("Posición incorrecta");
                Funciones.ReproducirAudio(Resources.Load<AudioClip>("DiscriminacionFonema/error"), audioDisplay);
                intentos++;
            }
            else
            {
                Debug.Log("Posición correcta");
                Funciones.ReproducirAudio(Resources.Load<AudioClip>("DiscriminacionFonema/acierto"), audioDisplay);
            }
        }

        if (imagen.GetComponent<ArrastrarObjeto>().GetContenedor() == 2)
        {
            if (!listaFonemaIncorrectas.Exists(p => p.nombre == imagen.GetComponent<SpriteRenderer>().sprite.texture.name))
            {
                Debug.Log("Posición incorrecta");
                Funciones.ReproducirAudio(Resources.Load<AudioClip>("DiscriminacionFonema/error"), audioDisplay);
                intentos++;
            }
            else
            {
                Debug.Log("Posición correcta");
                Funciones.ReproducirAudio(Resources.Load<AudioClip>("DiscriminacionFonema/acierto"), audioDisplay);
            }
        }

        // Equality tests mean each hint tier is revealed once, at exactly the first and second
        // error; later errors change nothing visible.
        if (intentos == 1) {
            foreach (GameObject text in texts) {
                text.SetActive(true);
            }
        } else if (intentos == 2) {
            foreach (GameObject audioButton in audioButtons) {
                audioButton.SetActive(true);
            }
        }
    }

    //Boton Skip
    public void Skip()
    {
        // Disabling colliders stops any further drag from firing the placement handlers.
        foreach (GameObject imagesDisplay in imagesDisplays)
        {
            imagesDisplay.GetComponent<BoxCollider2D>().enabled = false;
        }

        // Skipping marks every word shown as failed, even ones the child already placed correctly.
        // FlujoPrincipal has already added the incorrect words to listaFonemaCorrectas.
        foreach (Palabra i in listaFonemaCorrectas)
        {
            palabrasFalladas.Add(i.nombre);
        }

        // Because ActivacionTextoFin toggles, this shows the end panel only when it is not already
        // visible.
        ActivacionTextoFin();
    }

    /// <summary>
    /// Brings the dragged image to the top: images above it drop one layer and it takes the
    /// highest. Example with 6 images and layers 1 to 6, dragging layer 3: layers 4, 5 and 6 become
    /// 3, 4 and 5, and the dragged image gets 6.
    /// </summary>
    private void ReorganizarLayers(GameObject imagen)
    {
        foreach (GameObject imagenDisplay in imagesDisplays)
        {
            if (imagenDisplay.GetComponent<ArrastrarObjeto>().GetLayer() > imagen.GetComponent<ArrastrarObjeto>().GetLayer())
            {
                int aux = imagenDisplay.GetComponent<ArrastrarObjeto>().GetLayer() - 1;
                imagenDisplay.GetComponent<ArrastrarObjeto>().SetLayer(aux);
            }
        }
        imagen.GetComponent<ArrastrarObjeto>().SetLayer(imagesDisplays.Length);
    }

    //Comprueba si las imagenes estan colocadas para continuar con el texto final o no
    private void ComprobarPosiciones()
    {

        //Primero comprobamos si todas las imagenes estan colocadas en una caja en la que pueda estar, en caso de que sea asi continuamos la comprobación,
        //En caso contrario se pasar a controlar posibles errores que pudieran surgir debido a esto

        bool todasColocadas = true;
        // Container 0 means not yet placed; any unplaced image ends the check early.
        bool todasCorrectas = true;
        foreach (GameObject imagenDisplay in imagesDisplays)
        {
            if (imagenDisplay.GetComponent<ArrastrarObjeto>().GetContenedor() == 0)
            {
                todasColocadas = false;
                break;
            }
        }

        if (todasColocadas)
        {
            // Only boxes 1 and 2 are validated, so an image in any other nonzero container counts
            // as placed and never makes the result wrong.
            for (int i = 0; i < imagesDisplays.Length; i++)
            {
                if (imagesDisplays[i].GetComponent<ArrastrarObjeto>().GetContenedor() == 1)
                {
                    Debug.Log(imagesDisplays[i].GetComponent<SpriteRenderer>().sprite.texture.name);
                    if (listaFonemaIncorrectas.Exists(p => p.nombre == imagesDisplays[i].GetComponent<SpriteRenderer>().sprite.texture.name))
                    {
                        todasCorrectas = false;
                        break;
                    }
                }

                if (imagesDisplays[i].GetComponent<ArrastrarObjeto>().GetContenedor() == 2)
                {
                    if (!listaFonemaIncorrectas.Exists(p => p.nombre == imagesDisplays[i].GetComponent<SpriteRenderer>().sprite.texture.name))
                    {
                        todasCorrectas = false;
                        break;
                    }
                }
            }


            // Dragging is disabled after the panel appears so further drops cannot toggle it
            // again.
            if (todasCorrectas)
            {
                ActivacionTextoFin();

                foreach (GameObject imagenDisplay in imagesDisplays)
                {
                    imagenDisplay.GetComponent<BoxCollider2D>().enabled = false;
                }
                Debug.Log("Todas las imagenes estan colocadas correctamente");
            }
        }
        else
        {
            Debug.Log("No estan todas las imagenes colocadas");
        }
    }

    //Metodo para seleccionar cuales de las 6 imagenes se muestran en la actividad
    private void RellenarPosiciones(int[] listaN)
    {
        // Builds a permutation of 0 to n-1 by rejection: a repeated draw decrements i to retry
        // that slot. Example with n = 3: draws 2, 2, 0, 1 give [2, 0, 1]. With n = 0 nothing
        // happens.
        HashSet<int> setN = new HashSet<int>();
        for (int i = 0; i < listaN.Length; i++)
        {
            int aux = UnityEngine.Random.Range(0, listaN.Length);
            if (!setN.Contains(aux))
            {
                listaN[i] = aux;
                setN.Add(aux);
            }
            else
            {
                i--;
            }
        }
    }

    //Función que activia el prefab con el texto de fin
    public void ActivacionTextoFin()
    {
        // Toggle: creates the panel if none exists, otherwise destroys it.
        if (textoAcertadoInstancia == null)
        {
            textoAcertadoInstancia = Instantiate(textoAcertadoPrefab);
            // Parents under this object with worldPositionStays false, so the prefab keeps its
            // local layout; the added component on BotonSiguiente gets this controller so its
            // button can call back here.
            textoAcertadoInstancia.transform.SetParent(GetComponent<Transform>(), false);
            textoAcertadoInstancia.transform.Find("BotonSiguiente").gameObject.AddComponent<FuncionBoton_DiscriminacionFonema>();
            textoAcertadoInstancia.GetComponentInChildren<FuncionBoton_DiscriminacionFonema>().controladorDiscriminacionFonema = this.GetComponent<Controlador_DiscriminaciónFonema>();
            // Sorting order 25 draws the panel mesh above renderers with lower orders in the same
            // sorting layer.
            textoAcertadoInstancia.GetComponentInChildren<MeshRenderer>().sortingOrder = 25;
        }
        else
        {
            Destroy(textoAcertadoInstancia);
            textoAcertadoInstancia = null;
        }
    }

    //Función que reproduce el audio cuando se llama
    public float ReproducirAudio(int num)
    {
        // num is a display index and must be below the number of loaded clips.
        return Funciones.ReproducirAudio(audiosList[num], audioDisplay);
    }

    //Boton que permite reiniciar el contenido de la actividad
    public void Reiniciar()
    {
        // Relies on the end panel being visible, so the toggle removes it; called with no panel,
        // it would create one instead.
        ActivacionTextoFin();

        foreach (GameObject imagesDisplay in imagesDisplays)
        {
            // Images return to their start and are marked unplaced before FlujoPrincipal
            // reshuffles and re-enables them.
            imagesDisplay.GetComponent<ArrastrarObjeto>().SetInOriginalPosition();
            imagesDisplay.GetComponent<ArrastrarObjeto>().SetContenedor(0);
        }

        FlujoPrincipal();
    }

    public void Siguiente()
    {
        // In a sequence the shared activity order decides the next scene; an individual run
        // reloads this activity's scene by name, which must be in the build settings.
        if (!actividadIndividual)
        {
            
            Funciones.Siguiente(actividadOrder);
        }
        else
        {
            SceneManager.LoadScene("3ActividadDiscriminacionFonema");
        }
    }

    public void Volver()
    {

        // Going back always follows the shared activity order, even in individual mode.
        Funciones.Volver(actividadOrder);
    }
}
