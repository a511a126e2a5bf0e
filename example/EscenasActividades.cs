// Las escenas de las seis actividades, los resultados, la revisión de grabaciones y la
// pantalla de imágenes por carpeta.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Escenas
{
    static void RepetirPalabra(bool dictado)
    {
        Camara();
        GameObject raiz = Objeto("ControladorImagenes");
        ControladorImagenes c = raiz.AddComponent<ControladorImagenes>();
        c.imageDisplay = Objeto("Imagen", raiz).AddComponent<RawImage>();
        c.nombreImagen = Texto("NombreImagen", raiz);
        c.textoAcertado = Texto("TextoAcertado", raiz);
        (c.imagenSlider, c.imagenSliderHijo) = Deslizador(raiz);
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        GameObject panel = Objeto("panelBotones", raiz);
        c.vistaBotones = Poner<VistaBotones>(panel,
            "botonAudio", Boton<FuncionBoton>("BotonAudio", panel, "controladorImagenes", c),
            "botonGrabar", Boton<FuncionBoton>("BotonMicro", panel, "controladorImagenes", c),
            "botonSkip", Boton<FuncionBoton>("BotonSkip", panel, "controladorImagenes", c));
        c.reconocedorKeywords = Poner<ReconocedorKeywords>(raiz, "grabarAudio", true);
        c.reconocedorDictation = Poner<ReconocedorDictation>(raiz, "grabarAudio", true);
        c.dictation = dictado;
        c.textoAcertadoPrefab = PanelFin();
        foreach (string nombre in new[] { "BotonSeguir", "BotonAnterior", "BotonVolver" })
        {
            Boton<FuncionBoton>(nombre, null, "controladorImagenes", c);
        }
    }

    static void SeleccionCorrecta()
    {
        Camara();
        GameObject raiz = Objeto("ControladorSeleccionCorrecta");
        ControladorSeleccionCorrecta c = raiz.AddComponent<ControladorSeleccionCorrecta>();
        c.imagesDisplays = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            c.imagesDisplays[i] = Objeto("Imagen" + (i + 1), raiz);
            c.imagesDisplays[i].AddComponent<SpriteRenderer>();
            c.imagesDisplays[i].AddComponent<BoxCollider2D>();
            Poner<FuncionBotonSeleccionCorrecta>(c.imagesDisplays[i], "controladorSeleccionCorrecta", c);
        }
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        c.palabra = Texto("Palabra", raiz);
        c.textoAcertado = Texto("TextoAcertado", raiz);
        (c.imagenSlider, c.imagenSliderHijo) = Deslizador(raiz);
        Boton<FuncionBotonSeleccionCorrecta>("BotonAudio", Objeto("panelBotones", raiz), "controladorSeleccionCorrecta", c);
        c.textoAcertadoPrefab = PanelFin();
        Boton<FuncionBotonSeleccionCorrecta>("BotonSkip", null, "controladorSeleccionCorrecta", c);
        Boton<FuncionBotonSeleccionCorrecta>("BotonVolver", null, "controladorSeleccionCorrecta", c);
    }

    static void DiscriminacionFonema()
    {
        Camara();
        GameObject raiz = Objeto("ControladorDiscriminacionFonema");
        Controlador_DiscriminaciónFonema c = raiz.AddComponent<Controlador_DiscriminaciónFonema>();
        // Caja1 guarda las palabras con el fonema; Caja2 las que no lo tienen
        BoxCollider2D caja1 = Objeto("Caja1", null, -4, 2).AddComponent<BoxCollider2D>();
        BoxCollider2D caja2 = Objeto("Caja2", null, 4, 2).AddComponent<BoxCollider2D>();
        caja1.size = caja2.size = new Vector2(4, 3);
        c.imagesDisplays = new GameObject[4];
        c.texts = new GameObject[4];
        c.listaPalabras = new TextMeshProUGUI[4];
        c.audioButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject imagen = Objeto("Imagen" + (i + 1), raiz, -4.5f + 3 * i, -3);
            imagen.AddComponent<SpriteRenderer>().sortingOrder = i + 1;
            imagen.AddComponent<BoxCollider2D>();
            Poner<ArrastrarObjeto>(imagen, "contiene", caja1, "noContiene", caja2);
            c.imagesDisplays[i] = imagen;
            c.listaPalabras[i] = Texto("TextoPalabra" + (i + 1), raiz);
            c.texts[i] = c.listaPalabras[i].gameObject;
            c.audioButtons[i] = Boton<FuncionBoton_DiscriminacionFonema>("BotonAudio" + (i + 1), raiz, "controladorDiscriminacionFonema", c);
        }
        c.textoFonema = Texto("TextoFonema", raiz);
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        c.textoAcertadoPrefab = PanelFin();
        foreach (string nombre in new[] { "BotonSkip", "BotonReiniciar", "BotonVolver" })
        {
            Boton<FuncionBoton_DiscriminacionFonema>(nombre, null, "controladorDiscriminacionFonema", c);
        }
    }

    static void Parejas()
    {
        Camara();
        GameObject raiz = Objeto("ControladorParejas");
        Controlador_Parejas c = raiz.AddComponent<Controlador_Parejas>();
        c.textoFonema = Texto("TextoFonema", raiz);
        c.imagesDisplays = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            c.imagesDisplays[i] = Objeto("Imagen" + (i + 1), raiz);
            c.imagesDisplays[i].AddComponent<SpriteRenderer>();
            c.imagesDisplays[i].AddComponent<BoxCollider2D>();
            Poner<FuncionBoton_Parejas>(c.imagesDisplays[i], "controladorParejas", c);
        }
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        c.reconocedorKeywords = Poner<ReconocedorKeywords>(raiz, "grabarAudio", true);
        c.reverso = Textura("reverso");
        // Panel de pareja acertada
        GameObject pareja = Objeto("PanelPareja");
        Objeto("Imagen", pareja).AddComponent<SpriteRenderer>();
        Boton<FuncionBoton_Parejas>("BotonSkip", pareja);
        GameObject botones = Objeto("panelBotones", pareja);
        Boton<FuncionBoton_Parejas>("BotonGrabar", botones);
        Boton<FuncionBoton_Parejas>("BotonAudio", botones);
        c.parejasAcertadasPrefab = Host.Prefab(pareja);
        c.textoAcertadoPrefab = PanelFin();
        Boton<FuncionBoton_Parejas>("BotonReiniciar", null, "controladorParejas", c);
        Boton<FuncionBoton_Parejas>("BotonVolver", null, "controladorParejas", c);
    }

    static void SilabasCorrectas()
    {
        Camara();
        GameObject raiz = Objeto("ControladorSilabasCorrectas");
        Controlador_SilabasCorrectas c = raiz.AddComponent<Controlador_SilabasCorrectas>();
        GameObject panelImagen = Objeto("panelImagen1", raiz);
        Objeto("panelBotones", panelImagen);
        Texto("TextoPalabra", panelImagen);
        Boton<FuncionBoton_SilabasCorrectas>("BotonSkip", raiz, "controladorSilabasCorrectas", c);
        Boton<FuncionBoton_SilabasCorrectas>("BotonComprobar", raiz, "controladorSilabasCorrectas", c);
        c.textoFonema = Texto("TextoFonema", raiz);
        c.textoAcierto = Texto("TextoAcierto", raiz).gameObject;
        c.imageDisplay = Objeto("Imagen", raiz);
        c.imageDisplay.AddComponent<SpriteRenderer>();
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        c.botonPulsado = Dibujo("botonPulsado");
        c.botonSinPulsar = Dibujo("botonSinPulsar");
        // Una sílaba: su botón y su texto
        GameObject silaba = Objeto("Silaba");
        GameObject botonSilaba = Objeto("BotonSilaba", silaba);
        botonSilaba.AddComponent<SpriteRenderer>().sprite = c.botonSinPulsar;
        botonSilaba.AddComponent<BoxCollider2D>();
        GameObject textoSilaba = Objeto("TextoSilaba", silaba);
        textoSilaba.AddComponent<MeshRenderer>();
        textoSilaba.AddComponent<TextMeshPro>();
        c.silabasPrefab = Host.Prefab(silaba);
        c.textoAcertadoPrefab = PanelFin();
        (c.imagenSlider, c.imagenSliderHijo) = Deslizador(raiz);
        foreach (string nombre in new[] { "BotonAudio1", "BotonReiniciar", "BotonVolver" })
        {
            Boton<FuncionBoton_SilabasCorrectas>(nombre, null, "controladorSilabasCorrectas", c);
        }
    }

    static void ParesMinimos()
    {
        Camara();
        GameObject raiz = Objeto("ControladorParesMinimos");
        Controlador_ParesMinimos c = raiz.AddComponent<Controlador_ParesMinimos>();
        GameObject imagenes = Objeto("Imagenes", raiz);
        GameObject[] paneles = { Objeto("panelImagen1", imagenes), Objeto("panelImagen2", imagenes) };
        c.imagesDisplays = new GameObject[2];
        c.listaPalabras = new TextMeshProUGUI[2];
        for (int i = 0; i < 2; i++)
        {
            c.imagesDisplays[i] = Objeto("Imagen" + (i + 1), paneles[i]);
            c.imagesDisplays[i].AddComponent<SpriteRenderer>();
            c.imagesDisplays[i].AddComponent<BoxCollider2D>();
            c.listaPalabras[i] = Texto("TextoPalabra" + (i + 1), paneles[i]);
        }
        c.texto1 = c.listaPalabras[0].gameObject;
        c.texto2 = c.listaPalabras[1].gameObject;
        c.audio1 = Boton<FuncionBoton_ParesMinimos>("BotonAudio1", paneles[0], "controladorParesMinimos", c);
        c.audio2 = Boton<FuncionBoton_ParesMinimos>("BotonAudio2", paneles[1], "controladorParesMinimos", c);
        c.botonMarcado1 = Boton<FuncionBoton_ParesMinimos>("BotonMarcado1", raiz, "controladorParesMinimos", c);
        c.botonMarcado2 = Boton<FuncionBoton_ParesMinimos>("BotonMarcado2", raiz, "controladorParesMinimos", c);
        c.botonMarcado1.AddComponent<SpriteRenderer>();
        c.botonMarcado2.AddComponent<SpriteRenderer>();
        Boton<FuncionBoton_ParesMinimos>("BotonComprobar", raiz, "controladorParesMinimos", c);
        Boton<FuncionBoton_ParesMinimos>("BotonSkip", raiz, "controladorParesMinimos", c);
        c.botonPulsado = Dibujo("botonPulsado");
        c.botonSinPulsar = Dibujo("botonSinPulsar");
        c.botonFallo = Dibujo("botonFallo");
        c.textoFonema = Texto("TextoFonema", raiz);
        c.textoFallo = Texto("TextoFallo", raiz).gameObject;
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        (c.imagenSlider, c.imagenSliderHijo) = Deslizador(raiz);
        c.textoAcertadoPrefab = PanelFin();
        Boton<FuncionBoton_ParesMinimos>("BotonVolver", null, "controladorParesMinimos", c);
    }

    static void Resultados()
    {
        Camara();
        GameObject raiz = Objeto("Resultados");
        Controlador_Resultados c = raiz.AddComponent<Controlador_Resultados>();
        Objeto("TextoResultados", Objeto("Inicio", raiz)).AddComponent<TextMeshPro>();
        Boton<FuncionBoton_Resultados>("BotonVolver", null, "controladorResultados", c);
        Boton<FuncionBoton_Resultados>("BotonAudios", null, "controladorResultados", c);
    }

    static void RevisionAudios()
    {
        Camara();
        GameObject raiz = Objeto("ControladorRevisionAudios");
        ControladorRevisionAudios c = raiz.AddComponent<ControladorRevisionAudios>();
        // Un botón por palabra: su nombre, la lista de grabaciones y el botón que la reproduce
        GameObject grabaciones = Objeto("BotonGrabaciones");
        Texto("Texto", grabaciones);
        Objeto("Desplegable", grabaciones).AddComponent<TMP_Dropdown>();
        Objeto("Boton", grabaciones).AddComponent<Button>();
        c.botonPrefab = Host.Prefab(grabaciones);
        c.contenedorDeBotones = Objeto("Lista", raiz).transform;
        c.audioSource = raiz.AddComponent<AudioSource>();
        Boton<FuncionBoton_RevisionAudios>("BotonVolver", null, "controladorRevisionAudios", c);
    }

    static void ImagenesFonema()
    {
        Camara();
        GameObject raiz = Objeto("ControladorImagenes1");
        ControladorImagenes1 c = raiz.AddComponent<ControladorImagenes1>();
        c.imageDisplay = Objeto("Imagen", raiz).AddComponent<RawImage>();
        c.audioDisplay = raiz.AddComponent<AudioSource>();
        c.textoAcertado = Texto("TextoAcertado", raiz);
        (c.imagenSlider, c.imagenSliderHijo) = Deslizador(raiz);
        c.reconocedorKeywords = raiz.AddComponent<ReconocedorKeywords>();
        GameObject panel = Objeto("panelBotones", raiz);
        // VistaBotones pide un FuncionBoton en los botones de audio y micro
        GameObject audio = BotonUI("BotonAudio", panel, c.ReproducirAudio);
        audio.AddComponent<FuncionBoton>();
        GameObject micro = BotonUI("BotonMicro", panel, c.GrabarPalabraClave);
        micro.AddComponent<FuncionBoton>();
        GameObject skip = Objeto("BotonSkip", panel);
        skip.AddComponent<BoxCollider2D>();
        skip.AddComponent<Animator>();
        c.vistaBotones = Poner<VistaBotones>(panel, "botonAudio", audio, "botonGrabar", micro, "botonSkip", skip);
        BotonUI("BotonSiguiente", raiz, c.ImagenSiguiente);
        BotonUI("BotonAnterior", raiz, c.ImagenAnterior);
        BotonUI("BotonVolver", raiz, c.VolverFonemas);
    }

    // Botón de interfaz con su evento puesto en el editor
    static GameObject BotonUI(string nombre, GameObject padre, UnityEngine.Events.UnityAction accion)
    {
        GameObject boton = Objeto(nombre, padre);
        boton.AddComponent<Button>().onClick.AddListener(accion);
        boton.AddComponent<Animator>();
        return boton;
    }
}
