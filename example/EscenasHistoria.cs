// Las escenas de la historia (la calle, el interior con el narrador y sus dinámicas, las
// dinámicas de Sara) y la escena de pruebas.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Escenas
{
    const string Frase = "el pato come pan";

    // Inventario de cada escena: pausa y salida
    static GameObject Inventario()
    {
        GameObject inventario = Objeto("Inventario");
        GameObject menu = Objeto("MenuPausa");
        menu.AddComponent<TextMeshPro>().text = "Pausa";
        Boton<Pausa>("Pausa", inventario, "menuPausa", Host.Prefab(menu));
        Boton<Salir>("Salir", inventario);
        return Host.Prefab(inventario);
    }

    static void Calle()
    {
        Camara();
        GameObject fondo = Objeto("Fondo");
        fondo.AddComponent<Animator>();
        AudioSource musica = Audio(fondo, "musicaCalle", 60);
        GameObject personaje = Objeto("Personaje");
        personaje.AddComponent<Animator>();
        personaje.AddComponent<Personaje>();
        GameObject puerta = Objeto("Puerta");
        puerta.AddComponent<SpriteRenderer>().sprite = Dibujo("puerta");
        puerta.AddComponent<BoxCollider2D>();
        Puerta entrada = puerta.AddComponent<Puerta>();
        GameObject puerta2 = Objeto("Puerta2");
        puerta2.AddComponent<SpriteRenderer>().sprite = Dibujo("puerta");
        GameObject cargador = Objeto("SceneLoadManager");
        Objeto("Transicion", cargador).AddComponent<Animator>();
        Poner<SceneLoadManager>(cargador, "tiempoTransicion", 1f, "siguienteEscena", "Interior");
        Fondo f = Poner<Fondo>(fondo, "puerta2", puerta2, "sonidoFondo", musica, "inventario_prefab", Inventario(), "escenaInicial", true);
        Campo(entrada, "fondo", f);
        // La música suena al empezar la escena (playOnAwake)
        musica.Play();
    }

    // Panel de grabación de la dinámica de producción
    static GameObject PanelGrabacion()
    {
        GameObject panel = Objeto("PanelGrabacion");
        Objeto("Panel", panel).AddComponent<SpriteRenderer>().sprite = Dibujo("panelGrabacion");
        Boton<Micro>("Micro", panel);
        Inactivo(Boton<Altavoz>("Altavoz", panel));
        Texto("Texto", Objeto("Canvas", panel), Frase).gameObject.SetActive(false);
        return Host.Prefab(panel);
    }

    static GameObject Refuerzo(string nombre, string texto)
    {
        GameObject refuerzo = Objeto(nombre);
        refuerzo.AddComponent<TextMeshPro>().text = texto;
        return Host.Prefab(refuerzo);
    }

    // Una opción de la dinámica de comprensión: enunciado, altavoz y botón
    static GameObject Opcion(string nombre)
    {
        GameObject opcion = Inactivo(Objeto(nombre));
        GameObject panel = Objeto("Panel", opcion);
        panel.AddComponent<Animator>();
        panel.AddComponent<Animaciones>();
        Poner<ManoCursor>(Boton<Altavoz>("Altavoz", opcion), "cursorTexture", Textura("mano", 32));
        Poner<ManoCursor>(Boton<Boton>("Boton", opcion), "cursorTexture", Textura("mano", 32));
        return Host.Prefab(opcion);
    }

    static void Interior()
    {
        Camara();
        FondoInterior fondo = Poner<FondoInterior>(Objeto("FondoInterior"), "inventario_prefab", Inventario());
        GameObject locutorGo = Objeto("Locutor");
        locutorGo.AddComponent<Animator>();
        Animaciones locutor = locutorGo.AddComponent<Animaciones>();
        Interactable interactable = Objeto("Interactable").AddComponent<Interactable>();

        GameObject narrador = Objeto("Narrador");
        PersonajeHablando hablando = Poner<PersonajeHablando>(narrador, "audio", Audio(narrador, "introduccion", 2),
            "interactable", interactable, "locutor", locutor, "nombreAnimacion", "PersonajeHablando");

        GameObject monedero = Boton<Monedero>("Monedero", null);
        GameObject monedas = Inactivo(Objeto("Monedas"));
        monedas.AddComponent<SpriteRenderer>().sprite = Dibujo("monedas");
        GameObject lupa = Inactivo(Objeto("Lupa"));
        lupa.AddComponent<Animator>();
        GestionMonedero gestionMonedero = Poner<GestionMonedero>(Objeto("GestionMonedero"), "interactable", interactable,
            "monedero", monedero.GetComponent<Monedero>(), "monedas", monedas, "lupa", lupa);
        GestionLupa gestionLupa = Poner<GestionLupa>(Objeto("GestionLupa"), "interactable", interactable, "lupa", lupa.AddComponent<Animaciones>());

        GameObject produccion = Objeto("DinamicaProduccion");
        DinamicaProduccion dinamicaProduccion = Poner<DinamicaProduccion>(produccion, "interactable", interactable,
            "audioIntro", Audio(produccion, "introProduccion", 2), "audioAyuda", Audio(produccion, "ayudaProduccion", 1),
            "audiosFallo", new[] { Audio(produccion, "falloProduccion1", 1), Audio(produccion, "falloProduccion2", 1) },
            "audioFallo1_1", Audio(produccion, "falloProduccion1_1", 1), "altavoz1", Audio(produccion, "frase", 1.5f),
            "audioRefuerzoPos", Audio(produccion, "refuerzoPositivo", 1), "audioRefuerzoNeg", Audio(produccion, "refuerzoNegativo", 1),
            "nombreDinamica", "DinamicaProduccion", "numRepeticiones", 3, "mostrarRefuerzoNegativo", true,
            "mostrarRefuerzoPositivo", true, "reproducirFrase", true, "mostrarFrase", true, "textoAGrabar", Frase,
            "locutor", locutor, "panelGrabacion", PanelGrabacion(),
            "refuerzoPositivo", Refuerzo("RefuerzoPositivo", "¡Muy bien!"), "refuerzoNegativo", Refuerzo("RefuerzoNegativo", "¡Otra vez será!"));

        GameObject comprension = Objeto("DinamicaComprension");
        GameObject opcion1 = Opcion("Opcion1"), opcion2 = Opcion("Opcion2");
        DinamicaComprension dinamicaComprension = Poner<DinamicaComprension>(comprension, "interactable", interactable,
            "audioIntro", Audio(comprension, "introComprension", 2), "audioOpcion1", Audio(comprension, "opcion1", 1),
            "audioOpcion2", Audio(comprension, "opcion2", 1), "audioAyuda", Audio(comprension, "ayudaComprension", 1),
            "audioFallo1", Audio(comprension, "falloComprension1", 1), "audioFallo2", Audio(comprension, "falloComprension2", 1),
            "audioAcierto", Audio(comprension, "aciertoComprension", 1), "nombreDinamica", "DinamicaComprension",
            "numRepeticiones", 3, "locutor", locutor, "opcion_1", opcion1, "opcion_2", opcion2);
        // Hasta que se abren las opciones, sus partes apuntan a las de las plantillas
        dinamicaComprension.panelOpcion1 = opcion1.transform.Find("Panel");
        dinamicaComprension.altavozOpcion1 = opcion1.transform.Find("Altavoz");
        dinamicaComprension.botonOpcion1 = opcion1.transform.Find("Boton");
        dinamicaComprension.panelOpcion2 = opcion2.transform.Find("Panel");
        dinamicaComprension.altavozOpcion2 = opcion2.transform.Find("Altavoz");
        dinamicaComprension.botonOpcion2 = opcion2.transform.Find("Boton");

        GameObject d32 = Objeto("Dinamica3_2");
        GameObject panelTexto = Inactivo(Objeto("PanelGrabacionTexto"));
        Texto("Texto", panelTexto, "la tortuga toma te");
        GameObject altavoz = Boton<Altavoz>("Altavoz", panelTexto);
        Dinamica3_2 dinamica32 = Poner<Dinamica3_2>(d32, "interactable", interactable,
            "audioIntro", Audio(d32, "intro3_2", 2), "audioAyuda", Audio(d32, "ayuda3_2", 1),
            "audioFallo1", Audio(d32, "fallo3_2", 1), "audioFallo1_1", Audio(d32, "fallo3_2_1", 1),
            "altavoz1", Audio(d32, "frase3_2", 1), "locutor", locutor, "panelGrabacionTexto", panelTexto,
            "altavoz", altavoz.GetComponent<Altavoz>());

        Final final = Poner<Final>(Objeto("Final"), "interactable", interactable, "tiempoTransicion", 1f, "siguienteEscena", "Titulo");
        Campo(interactable, "actions", new Actions[] { hablando, gestionMonedero, gestionLupa, dinamicaProduccion, dinamicaComprension, dinamica32, final });
        Campo(interactable, "fondoInterior", fondo);
    }

    static void Dinamicas()
    {
        Camara();
        GameObject sara = Objeto("Sara");
        sara.AddComponent<Animator>();
        sara.AddComponent<Sara>();
        GameObject personaje = Objeto("Personaje");
        personaje.AddComponent<Animator>();
        personaje.AddComponent<Personaje>();
        GameObject dinamicas = Objeto("Dinamicas");
        GameObject panel = Inactivo(Objeto("PanelGrabacion"));
        Texto("Texto", panel, Frase);
        GameObject panelIncorrecta = Inactivo(Objeto("PanelGrabacionIncorrecta"));
        Texto("Texto", panelIncorrecta, "Grabacion incorrecta");
        Poner<Dinamicas>(dinamicas, "audioSara1", Audio(dinamicas, "sara1", 2), "audioIntro3_1", Audio(dinamicas, "intro3_1", 2),
            "ayuda", Audio(dinamicas, "ayuda3_1", 1), "fallo1", Audio(dinamicas, "fallo3_1", 1),
            "panelGrabacion", panel, "panelGrabacionIncorrecta", panelIncorrecta);
    }

    static void Pruebas()
    {
        Camara();
        GameObject grabar = Objeto("BotonGrabar");
        grabar.AddComponent<Button>();
        grabar.AddComponent<Animator>();
        grabar.AddComponent<Grabar>();
        grabar.AddComponent<GrabadorMicrofono>();
        Poner<PulsarBotonGrabarAudio>(grabar, "audioRecorder", grabar.AddComponent<AudioRecorder>());
        Objeto("Grabador").AddComponent<GrabadorMicrofono>();
        Canvas ventana = Objeto("Ventana").AddComponent<Canvas>();
        GameObject botonVentana = Objeto("BotonVentana");
        botonVentana.AddComponent<Button>();
        Poner<pruebasVentana>(botonVentana, "canvas", ventana);
        BotonComparador("Comparador1", "pato", "pato");
        BotonComparador("Comparador2", "mesa", "pato");
    }

    static void BotonComparador(string nombre, string texto, string imagen)
    {
        GameObject boton = Objeto(nombre);
        Text textoBoton = Objeto("Texto", boton).AddComponent<Text>();
        textoBoton.text = texto;
        RawImage dibujo = Objeto("Imagen", boton).AddComponent<RawImage>();
        dibujo.texture = Textura(imagen);
        Comparador comparador = Poner<Comparador>(boton, "textComponent", textoBoton, "rawImageComponent", dibujo);
        boton.AddComponent<Button>().onClick.AddListener(comparador.comparacion);
    }
}
