using System.Buffers.Text;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using TMPro;
using UnityEngine.UIElements;
using static ControladorGeneradorOpciones;
using UnityEngine.UI;


/*
 * Este scrip controla emparejamiento.
 */
public class Controlador_Parejas : MonoBehaviour
{
    //Poner texto en el fonema
    public TextMeshProUGUI textoFonema;

    //textoAcertado
    public GameObject textoAcertadoPrefab;

    //Imagenes o Botones
    public GameObject[] imagesDisplays;

    //Contiene las direccion de las imagenes Reverso, P, T y K en bucle
    List<Palabra> stringListParejas = new List<Palabra>();

    //Números Aleatorios
    List<int> numerosAleatorios = new List<int>();

    //Variable par comprobación de parejas correctas
    private ((int, int), (int, int)) pulsadas; //Primer elemento guarda los indices de la lista de las imagens que han sido volteadas (primero la claveDeLaImagen y despues la posicionDelaImagen)

    //Lista que contiene las claves de los aciertos
    private List<int> aciertos;

    //Audio, reverso y carpeta donde estan las imagenes y audios
    public AudioSource audioDisplay;
    /// <summary>
    /// Needed by GrabarPalabraClave and PararReconocedor; the recognition result comes back through
    /// the static PalabraAcertada event.
    /// </summary>
    public ReconocedorKeywords reconocedorKeywords;
    public Texture2D reverso;

    //Activación de actividad individual, en caso de entrarse aqui de forma individual, coger lista de las palabras de ese fonema, sino del script StringListManager
    public bool actividadIndividual;


    //Activacion acierto
    public GameObject parejasAcertadasPrefab;
    /// <summary>
    /// Exists only while a matched pair waits to be said aloud; PalabraDetectada destroys it.
    /// </summary>
    private GameObject parejasAcertadasInstancia;

    List<string> actividadOrder = new List<string>();
    List<string> palabrasFalladas = new List<string>();

    GameObject textoAcertadoInstancia;
    void Start()
    {
        actividadOrder = StringListManager.Instance.actividadOrder;
        palabrasFalladas = StringListManager.Instance.palabrasFalladas;

        // Falls back to "p" when no sound was chosen.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("fonema"))) {
            Debug.Log("No se ha elegido fonema");
            PlayerPrefs.SetString("fonema", "p");
        }
        textoFonema.text = PlayerPrefs.GetString("fonema");

        //Se subscribe a los eventos
        ReconocedorKeywords.PalabraAcertada += PalabraDetectada;

        FlujoPrincipal();
    }

    //Flujo principal del script para que la actividad se repita
    void FlujoPrincipal()
    {
        //Función para la seleccion de las imagenes queremos poner en el panel, mediante azar de entre las posibilidades del mismo fonema
        //(Ponemos 4 ya que la actividad def. sera de 4 imagenes, y el false es porque la primera posición no es random, es spoiller para el niño)
        
        stringListParejas = StringListManager.Instance.stringListParejas;

        //Si se entra desde una actividad invididual, generar las palabras necesarios, sino coger de un script 
        if (actividadIndividual) {
            // Clears the shared StringListManager list in place, which also changes what other
            // activities read from it.
            stringListParejas.Clear();
            stringListParejas.AddRange(ControladorGeneradorOpciones.EleccionPalabras(PlayerPrefs.GetString("fonema"), 4, false)); 
        }

        //Inicializamos los aciertos y las pulsadas
        aciertos = new List<int>();
        // -1 marks an empty slot. Each tuple holds (word key, display index) for the first and
        // second card turned.
        pulsadas = ((-1, -1), (-1, -1));


        //Generar los números aletatorios de los índices de la lista
        numerosAleatorios = GenerateRandomNumbers(imagesDisplays.Length);

        for (int i = 0; i < imagesDisplays.Length; i++)
        {
            PosicionarImagenes(i);
        }

        // Every card stays face up and cannot be clicked for 2 seconds so the child can memorise
        // them; Girar then re-enables the face-down ones.
        ActivarImagenes(false);

        //Giramos la carta después de 2 segundos
        Invoke("Girar", 2.0f);
    }

    //Función encargada de cargar la posicíon en cada uno de los gameObject de la imagen correspondiente
    public void PosicionarImagenes(int i)
    {
        //Cargamos la textura de las direcciones de la lista mediante el valor de la posición actual de la lista de aleatorios
        Texture2D texture = Resources.Load<Texture2D>(stringListParejas[numerosAleatorios[i]].textura);

        if (texture != null)
        {
            //Seteamos en el componente sprite de la imagen de turno la imagen
            imagesDisplays[i].GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, 500, 500), new Vector2(0.5f, 0.5f));
        }
        else
        {
            Debug.LogError("Error en en path de las imagenes." + stringListParejas[numerosAleatorios[i]].textura);
            this.enabled = false;
        }
    }

    //Función para girar las imagenes
    public void Girar()
    {
        for (int i = 0; i < imagesDisplays.Length; i++)
        {
            //Se ponen las imagenes boca abajo y sin lógica (Se pone el reverso en los gameObject y sin el collider2D)
            if (!aciertos.Contains(i))
            {
                imagesDisplays[i].GetComponent<SpriteRenderer>().sprite = Sprite.Create(reverso, new Rect(0.0f, 0.0f, 500, 500), new Vector2(0.5f, 0.5f));
                imagesDisplays[i].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    //Método que genera los números aleatorios, retorna una lista
    //Hay x imagenes, por lo que con esta función generan x números aleatorios, además de que hay parejas en la lista que se diferencian de la mitad de la lista
    public List<int> GenerateRandomNumbers(int x)
    {
        //Crear una lista llena de cada número que queramos (en este caso, un número del 0 (x/2 -1)  y otro de (x/2) a (x-1))
        List<int> numerosAleatorios = new List<int>();

        for (int i = 0; i < x; i++)
        {
            if (i >= x / 2)
            {
                numerosAleatorios.Add(i - x / 2);
            }
            else
            {
                numerosAleatorios.Add(i);
            }      
        }

        //Mezclar su contenido con Fisher-Yates Shuffle
        System.Random numero = new System.Random();
        int longitud = numerosAleatorios.Count;
        while (longitud > 1)
        {
            longitud--;
            // k goes from 0 to longitud inclusive, which is the unbiased form of the Fisher-Yates
            // shuffle.
            int k = numero.Next(longitud + 1);
            (numerosAleatorios[longitud], numerosAleatorios[k]) = (numerosAleatorios[k], numerosAleatorios[longitud]);
        }

        return numerosAleatorios;
    }

    //Función que se activa cuando se toca una imagen para volteala y comprobar a través de los indices si estan volteadas
    public void Voltear(int i, bool comprobar)
    {
        // Shows the face at once, whether or not the click is counted below.
        PosicionarImagenes(i);

        if (comprobar)
        {
            if (pulsadas.Item1.Item1 == -1) {
                pulsadas.Item1.Item1 = numerosAleatorios[i]; //Contiene valores random
                pulsadas.Item1.Item2 = i;
                ReproducirAudio(true);
            } else if (pulsadas.Item2.Item1 == -1 && pulsadas.Item1.Item2 != i) {
                pulsadas.Item2.Item1 = numerosAleatorios[i];
                pulsadas.Item2.Item2 = i;
                ReproducirAudio(false);
                if (pulsadas.Item1.Item1 == pulsadas.Item2.Item1) {
                    //Añadir a lista correctas y guardar la ultima posición de la imagen acertada
                    Debug.Log("Son iguales");
                    // Slot indices are stored, not keys, so Girar can skip both matched cards.
                    aciertos.Add(pulsadas.Item1.Item2);
                    aciertos.Add(pulsadas.Item2.Item2);
  
                    // Every card is locked while the matched word waits to be spoken;
                    // PalabraDetectada or Skip unlocks them.
                    ActivarImagenes(false);
                    parejasAcertadasInstancia = Instantiate(parejasAcertadasPrefab);
                    parejasAcertadasInstancia.transform.SetParent(GetComponent<Transform>(), false);
                    parejasAcertadasInstancia.transform.Find("BotonSkip").GetComponent<FuncionBoton_Parejas>().controladorParejas = this.GetComponent<Controlador_Parejas>();


                    // Encontrar el GameObject hijo llamado "panelBotones" dentro de la imagen

                    Transform panelBotones = parejasAcertadasInstancia.transform.Find("panelBotones");
                    Transform botonGrabar = panelBotones.Find("BotonGrabar");
                    Transform botonAudio = panelBotones.Find("BotonAudio");
                    Transform panelImagen = parejasAcertadasInstancia.transform.Find("Imagen");
                    // i is the second card of the pair, so its key equals the first card's key and
                    // the image is that word.
                    Texture2D textureImagen = Resources.Load<Texture2D>(stringListParejas[numerosAleatorios[i]].textura);
                     panelImagen.gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(textureImagen, new Rect(0.0f, 0.0f, 500, 500), new Vector2(0.5f, 0.5f));

                    // Comprobar si se encontró el hijo
                    if (botonGrabar != null)
                    {
                        botonGrabar.gameObject.GetComponentInChildren<FuncionBoton_Parejas>().controladorParejas = this.GetComponent<Controlador_Parejas>();
                        botonAudio.gameObject.GetComponentInChildren<FuncionBoton_Parejas>().controladorParejas = this.GetComponent<Controlador_Parejas>();
                    }
                    else
                    {
                        Debug.Log("No se encontró un hijo con el nombre especificado. ");
                    }
                     

                }
                //Si las pulsadas son distintas, se dan la vuelta las cartas
            } else if (pulsadas.Item2.Item2 != i && pulsadas.Item1.Item2 != i) {

                Girar();
                PosicionarImagenes(i);
                imagesDisplays[i].GetComponent<BoxCollider2D>().enabled = false;
                pulsadas.Item1.Item1 = numerosAleatorios[i];
                pulsadas.Item2.Item1 = -1;
                pulsadas.Item1.Item2 = i;
                pulsadas.Item2.Item2 = -1;
                ReproducirAudio(true);
            }
        }
    }

    public void PalabraDetectada() {

        Destroy(parejasAcertadasInstancia);
        parejasAcertadasInstancia = null;

        // aciertos reaches imagesDisplays.Length only when every slot is matched, since each pair
        // adds two distinct slots.
        if (aciertos.Count == imagesDisplays.Length)
        {
            Debug.Log("Todas son correctas");
            ActivacionTextoFin();
            return;
        }
        ActivarImagenes(true);
    }

    //Activación o desactivación de las imagenes; las ya acertadas no se activan
    public void ActivarImagenes(bool activar)
    {
        for (int i = 0; i < imagesDisplays.Length; i++)
        {
            imagesDisplays[i].GetComponent<BoxCollider2D>().enabled = activar && !aciertos.Contains(i);
        }
    }

    public void GrabarPalabraClave() {
        // The first card's texture name is the keyword the recogniser has to hear.
        Debug.Log(imagesDisplays[pulsadas.Item1.Item2].GetComponent<SpriteRenderer>().sprite.texture.name);
        reconocedorKeywords.GrabarPalabraClave(imagesDisplays[pulsadas.Item1.Item2].GetComponent<SpriteRenderer>().sprite.texture.name);
    }

    //Función que activia el prefab con el texto de fin
    public void ActivacionTextoFin()
    {
        if (textoAcertadoInstancia == null)
        {
            textoAcertadoInstancia = Instantiate(textoAcertadoPrefab);
            textoAcertadoInstancia.transform.SetParent(GetComponent<Transform>(), false);
            textoAcertadoInstancia.transform.Find("BotonSiguiente").gameObject.AddComponent<FuncionBoton_Parejas>().controladorParejas = this.GetComponent<Controlador_Parejas>();
            // Sorting order 7 puts the end text above the cards.
            textoAcertadoInstancia.GetComponentInChildren<MeshRenderer>().sortingOrder = 7;
        }
        else
        {
            Destroy(textoAcertadoInstancia);
            textoAcertadoInstancia = null;
        }
    }

    //Si se desactiva, se desuscribe a los eventos
    private void OnDisable() {
        // The handler is static, so it has to be detached here or the event would still hold this
        // destroyed controller.
        ReconocedorKeywords.PalabraAcertada -= PalabraDetectada;
        ReconocedorDictation.PalabraAcertada -= PalabraDetectada;
        ReconocedorDictation.TimeoutReconocedor -= PararReconocedor;
    }

    private void PararReconocedor() {
        reconocedorKeywords.PararReconocedor();
    }

    //Boton skip
    public void Skip()
    {
        //Se añade la imagen al Skip
        palabrasFalladas.Add(parejasAcertadasInstancia.transform.Find("Imagen").GetComponent<SpriteRenderer>().sprite.texture.name);
        PalabraDetectada();
    }

    //Función que reproduce el audio dependiendo de la variable primeraCarta, para que se pueda reproducir desde el vector de pulsaciones
    //de audio o por parámetro
    public float ReproducirAudio(bool primeraCarta)
    {
        float duracion;

        if (primeraCarta) {
            // The tuples hold keys, which index stringListParejas directly; the display index is
            // not needed here.
            duracion = Funciones.ReproducirAudio(Resources.Load<AudioClip>(stringListParejas[pulsadas.Item1.Item1].audio), audioDisplay);
        } else {
            duracion = Funciones.ReproducirAudio(Resources.Load<AudioClip>(stringListParejas[pulsadas.Item2.Item1].audio), audioDisplay);
        }
        
        return duracion;
    }

    //Boton que permite reiniciar el contenido de la actividad
    public void Reiniciar()
    {
        // Closes the end panel through the switch in ActivacionTextoFin.
        ActivacionTextoFin();
        FlujoPrincipal();
    }

    public void Siguiente()
    {
        if (!actividadIndividual)
        {

            Funciones.Siguiente(actividadOrder);
        }
        else
        {
            SceneManager.LoadScene("4ActividadParejas");
        }
    }

    public void Volver()
    {
        Funciones.Volver(actividadOrder);
    }
}
