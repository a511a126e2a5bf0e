/*
 * End-to-end tests for the Calle, Interior and Dinamicas scenes. Each test starts its own Jugador
 * process in the named scene and drives it with click, wait, key, say and send commands. After
 * each step a test checks the look screen through Linea, Texto and Escena, the audio lines the
 * command printed, or the JSON event logs kept under Jugador/Eventos. HastaProduccion and
 * HastaComprension replay the fixed command sequence that leads through the Interior into each
 * dynamic, so every test that uses them depends on those exact wait lengths.
 */
using System.Text.Json;
using Xunit;
using static Jugador;
using static Partida;

public class HistoriaTests
{
    /// <summary>
    /// Parses the whole file as a JSON array and returns each entry's evento text in order; a root
    /// that is not an array, or an entry without evento, throws and fails the test.
    /// </summary>
    private static string[] Eventos(string fichero) =>
        JsonDocument.Parse(File.ReadAllText(fichero)).RootElement.EnumerateArray().Select(e => e.GetProperty("evento").GetString()).ToArray();

    /// <summary>
    /// Searches every subfolder of Jugador/Eventos for the file ending in the name plus .json;
    /// Single throws on zero or several matches, so each test expects exactly one log of each kind.
    /// </summary>
    private static string Registro(Jugador jugador, string nombre) => jugador.Ficheros("Jugador/Eventos").Single(f => f.EndsWith(nombre + ".json"));

    // Interior: the narrator ends, the purse is clicked and the magnifier moves; production begins.
    private static void HastaProduccion(Jugador jugador)
    {
        // These are the same 2.2 and 0.8 second waits after which the Interior test sees the
        // highlighted purse and then the introProduccion audio.
        jugador.Enviar("wait 2.2");
        jugador.Enviar("click Monedero");
        jugador.Enviar("wait 0.8");
    }

    // Production ends with key 1 after its intro and help; comprehension begins.
    private static void HastaComprension(Jugador jugador)
    {
        // The 3.2 wait before key 1 and the 4.1 wait after it are the lengths after which the
        // Interior test hears introComprension, so callers start at the opening of the comprension
        // log.
        HastaProduccion(jugador);
        jugador.Enviar("wait 3.2");
        jugador.Enviar("key 1");
        jugador.Enviar("wait 4.1");
    }

    [Fact]
    public void EntradaEnEscenaAbreUnRegistroNuevoYLosEventosSeAnaden()
    {
        using var jugador = new Jugador("Calle");
        // A fresh working folder means the only log is the one opened on entering the scene, and
        // its only event is the entry.
        string registro = Assert.Single(jugador.Ficheros("Jugador/Eventos"));
        Assert.EndsWith("Game_Log.json", registro);
        Assert.Equal(new[] { "Entrada en el escenario" }, Eventos(registro));

        jugador.Enviar("click Pausa");

        // After the pause the file is still the same single one, so events are appended to the
        // open log rather than going to a new file.
        Assert.Equal(registro, Assert.Single(jugador.Ficheros("Jugador/Eventos")));
        Assert.Equal(new[] { "Entrada en el escenario", "Juego en pausa" }, Eventos(registro));
        JsonElement[] entradas = JsonDocument.Parse(File.ReadAllText(registro)).RootElement.EnumerateArray().ToArray();
        // fecha must be exactly dd-dd-dddd; the hora pattern is unanchored, so hora only has to
        // contain a hh:mm:ss time.
        Assert.All(entradas, e => Assert.Matches(@"^\d\d-\d\d-\d{4}$", e.GetProperty("fecha").GetString()));
        Assert.All(entradas, e => Assert.Matches(@"\d\d:\d\d:\d\d", e.GetProperty("hora").GetString()));
    }

    [Fact]
    public void LaPuertaPoneEnMarchaLaCalleYAbreElInterior()
    {
        using var jugador = new Jugador("Calle");
        Assert.Equal("Fondo playing musicaCalle", Linea(jugador.Mirar(), "Fondo"));

        jugador.Enviar("click Puerta");

        string pantalla = jugador.Mirar();
        // Right after the click the background moves, the character walks and the transition
        // starts, with no Puerta2 object; one more second reaches Interior.
        Assert.Equal("Fondo [FondoMove]", Linea(pantalla, "Fondo"));
        Assert.Equal("Personaje [PersonajeCaminando]", Linea(pantalla, "Personaje"));
        Assert.DoesNotContain("Puerta2", pantalla);
        Assert.Equal("Transicion [StartTransition]", Linea(pantalla, "Transicion"));
        jugador.Enviar("wait 1");
        Assert.Equal("scene Interior", Escena(jugador.Mirar()));
    }

    [Fact]
    public void LaPausaDetieneElTiempoYLaMusicaHastaReanudar()
    {
        using var jugador = new Jugador("Calle");
        jugador.Enviar("click Pausa");
        string pantalla = jugador.Mirar();
        Assert.Contains("MenuPausa(Clone) \"Pausa\"", pantalla);
        // While paused, Fondo's line has nothing after the name, meaning no music is reported.
        Assert.Equal("Fondo", Linea(pantalla, "Fondo"));
        jugador.Enviar("click Puerta");
        // The door click plus three seconds of waiting must not leave Calle while the game is
        // paused.
        jugador.Enviar("wait 3");
        Assert.Equal("scene Calle", Escena(jugador.Mirar()));

        jugador.Enviar("click Pausa");

        Assert.DoesNotContain("MenuPausa", jugador.Mirar());
        Assert.Equal("Juego reaunudado", Eventos(Registro(jugador, "Game_Log")).Last());
        // No new door click is sent, so the click made during the pause has to complete once play
        // resumes; 1.2 seconds leaves margin over the 1 second the unpaused transition takes.
        jugador.Enviar("wait 1.2");
        Assert.Equal("scene Interior", Escena(jugador.Mirar()));
    }

    [Fact]
    public void SalirRegistraLaSalidaYCierraElJuego()
    {
        using var jugador = new Jugador("Calle");
        jugador.Enviar("click Salir");
        // Termino waits up to ten seconds for the process to exit, and the exit event must already
        // be in the log by then.
        Assert.True(jugador.Termino());
        Assert.Equal("Salida del juego", Eventos(Registro(jugador, "Game_Log")).Last());
    }

    [Fact]
    public void ElInteriorEncadenaNarradorMonederoLupaYDinamicasHastaElTitulo()
    {
        using var jugador = new Jugador("Interior");
        string pantalla = jugador.Mirar();
        Assert.Equal("Locutor [PersonajeHablando]", Linea(pantalla, "Locutor"));
        Assert.Equal("Narrador playing introduccion", Linea(pantalla, "Narrador"));
        jugador.Enviar("click Pausa");
        // While the narrator speaks, clicking Pausa opens no menu; after 2.2 seconds the purse is
        // highlighted and Pausa is active.
        Assert.DoesNotContain("MenuPausa", jugador.Mirar());
        jugador.Enviar("wait 2.2");
        pantalla = jugador.Mirar();
        Assert.Equal("Monedero [monederoResaltado]", Linea(pantalla, "Monedero"));
        Assert.Equal("Pausa [Activa]", Linea(pantalla, "Pausa"));

        jugador.Enviar("click Monedero");
        pantalla = jugador.Mirar();
        // The purse click shows the coins and goes to the game log, not to a dynamic log.
        Assert.Contains("Monedas sprite monedas", pantalla);
        Assert.Equal("Monedero pulsado", Eventos(Registro(jugador, "Game_Log")).Last());
        Assert.Contains("audio: introProduccion", jugador.Enviar("wait 0.8"));
        Assert.Equal("Lupa [LupaMovimiento, LupaFinal]", Linea(jugador.Mirar(), "Lupa"));

        // The three outputs are joined because introComprension only has to appear after one of
        // these commands.
        Assert.Contains("audio: introComprension", jugador.Enviar("wait 3.2") + jugador.Enviar("key 1") + jugador.Enviar("wait 4.1"));
        jugador.Enviar("wait 10.3");
        // After 10.3 seconds, Boton 2 is the correct comprension answer and starts the 3_2
        // dynamic; key 1 then finishes it, and the run must reach Titulo without printing an
        // exception.
        string salida = jugador.Enviar("click Boton 2");
        Assert.Contains("audio: intro3_2", salida);
        salida += jugador.Enviar("wait 2.1") + jugador.Enviar("key 1") + jugador.Enviar("wait 1.1");
        Assert.DoesNotContain("exception", salida);
        Assert.Equal("scene Titulo", Escena(jugador.Mirar()));
    }

    [Fact]
    public void LaProduccionMuestraLaFraseYDecirlaDaElRefuerzoPositivo()
    {
        using var jugador = new Jugador("Interior");
        HastaProduccion(jugador);
        // At this point the production log holds only its entry event.
        Assert.Equal(new[] { "Entrada en la dinamica produccion" }, Eventos(Registro(jugador, "DinamicaProduccion")));
        jugador.Enviar("wait 2.1");
        string pantalla = jugador.Mirar();
        // After 2.1 more seconds the sentence and the recording panel are shown; the speaker then
        // plays the sentence.
        Assert.Equal("el pato come pan", Texto(pantalla, "Texto"));
        Assert.Contains("PanelGrabacion(Clone)", pantalla);
        jugador.Enviar("wait 1.1");
        Assert.Contains("audio: frase", jugador.Enviar("click Altavoz"));

        jugador.Enviar("say el pato come pan");

        // Saying the exact sentence shows the positive reinforcement, which is gone within 4
        // seconds, and the log closes with the correct recording and the exit from the dynamic.
        Assert.Contains("RefuerzoPositivo(Clone) \"¡Muy bien!\"", jugador.Mirar());
        jugador.Enviar("wait 4");
        Assert.DoesNotContain("RefuerzoPositivo", jugador.Mirar());
        Assert.Equal(new[] { "Entrada en la dinamica produccion", "Click en el altavoz", "Grabacion correcta", "Salida de la dinamica" },
            Eventos(Registro(jugador, "DinamicaProduccion")));
    }

    [Fact]
    public void LaProduccionFallidaPermiteReintentarHastaElRefuerzoNegativo()
    {
        using var jugador = new Jugador("Interior");
        HastaProduccion(jugador);
        jugador.Enviar("wait 3.2");
        // Each key 2 is a failed recording. The trailing newline keeps the falloProduccion1 check
        // from matching falloProduccion1_1, which follows 2.1 seconds later.
        string salida = jugador.Enviar("key 2") + jugador.Enviar("wait 2.1");
        Assert.Contains("audio: falloProduccion1\n", salida);
        Assert.Contains("audio: falloProduccion1_1", salida);
        Assert.Contains("audio: falloProduccion2", jugador.Enviar("key 2") + jugador.Enviar("wait 2.1"));

        // The third failure shows the negative reinforcement, and the log ends with three
        // incorrect recordings and no correct one.
        jugador.Enviar("key 2");

        Assert.Contains("RefuerzoNegativo(Clone)", jugador.Mirar());
        jugador.Enviar("key 1");
        string[] eventos = Eventos(Registro(jugador, "DinamicaProduccion"));
        Assert.Equal(3, eventos.Count(e => e == "Grabacion incorrecta"));
        Assert.DoesNotContain("Grabacion correcta", eventos);
    }

    [Fact]
    public void ElMicroGrabaYRegistraElPrincipioYElFin()
    {
        using var jugador = new Jugador("Interior");
        HastaProduccion(jugador);
        jugador.Enviar("wait 2.1");
        // Sending UsandoMicro and then NoUsarMicro to Micro makes exactly one recording file and
        // logs its start and end.
        jugador.Enviar("send Micro UsandoMicro");
        jugador.Enviar("send Micro NoUsarMicro");
        Assert.Single(jugador.Ficheros("Jugador/Grabaciones"));
        Assert.Equal(new[] { "Entrada en la dinamica produccion", "Comienzo de la grabacion", "Fin de la grabacion" },
            Eventos(Registro(jugador, "DinamicaProduccion")));
    }

    [Fact]
    public void LaComprensionFallaConLaOpcionUnoYAciertaConLaDos()
    {
        using var jugador = new Jugador("Interior");
        HastaComprension(jugador);
        Assert.Equal(new[] { "Entrada en la dinamica comprension" }, Eventos(Registro(jugador, "DinamicaComprension")));
        // Within 3.2 seconds both option audios play; 7.1 more seconds make the button activated
        // and highlighted, and the hand cursor shows.
        string salida = jugador.Enviar("wait 2.1") + jugador.Enviar("wait 1.1");
        Assert.Contains("audio: opcion1", salida);
        Assert.Contains("audio: opcion2", salida);
        jugador.Enviar("wait 7.1");
        Assert.Equal("Boton [BotonActivado, BotonResaltado]", Linea(jugador.Mirar(), "Boton"));
        Assert.Contains("audio: opcion1", jugador.Enviar("click Altavoz"));
        Assert.EndsWith("cursor mano", jugador.Mirar().TrimEnd());
        jugador.Enviar("wait 1.1");

        // The first Boton is the wrong option: it plays falloComprension1 and afterwards stays
        // highlighted but is no longer activated.
        Assert.Contains("audio: falloComprension1", jugador.Enviar("click Boton"));
        jugador.Enviar("wait 1.1");
        Assert.Equal("Boton [BotonResaltado]", Linea(jugador.Mirar(), "Boton"));
        // Boton 2 is correct: the Opcion1 clone is removed and the log holds the speaker click,
        // the wrong button and the right button in that order.
        jugador.Enviar("click Boton 2");

        Assert.DoesNotContain("Opcion1(Clone)", jugador.Mirar());
        Assert.Equal(new[] { "Entrada en la dinamica comprension", "Click en el altavoz", "Boton incorrecto", "Boton correcto" },
            Eventos(Registro(jugador, "DinamicaComprension")));
    }

    [Fact]
    public void LaDinamica32FallaConDosAudiosYAciertaCerrandoElPanel()
    {
        using var jugador = new Jugador("Interior");
        HastaComprension(jugador);
        jugador.Enviar("wait 10.3");
        jugador.Enviar("click Boton 2");
        jugador.Enviar("wait 2.1");
        Assert.Equal("la tortuga toma te", Texto(jugador.Mirar(), "Texto"));

        // A key 2 fails 3_2 with fallo3_2 and then fallo3_2_1, told apart by the newline; the
        // speaker stops talking, and clicking it plays frase3_2.
        string salida = jugador.Enviar("key 2") + jugador.Enviar("wait 2.1");
        Assert.Contains("audio: fallo3_2\n", salida);
        Assert.Contains("audio: fallo3_2_1", salida);
        Assert.DoesNotContain("exception", salida);
        Assert.Equal("Locutor", Linea(jugador.Mirar(), "Locutor"));
        Assert.Contains("audio: frase3_2", jugador.Enviar("click Altavoz"));
        // The comprension log has no entry for the key 2 failure.
        Assert.Equal(new[] { "Entrada en la dinamica comprension", "Boton correcto", "Click en el altavoz" },
            Eventos(Registro(jugador, "DinamicaComprension")));

        // Key 1 closes the text recording panel, and 1.1 seconds later the scene is Titulo.
        jugador.Enviar("key 1");

        Assert.DoesNotContain("PanelGrabacionTexto", jugador.Mirar());
        jugador.Enviar("wait 1.1");
        Assert.Equal("scene Titulo", Escena(jugador.Mirar()));
    }

    [Fact]
    public void EnDinamicasHablaSaraLuegoElLoroYLaTecla2MuestraElPanelIncorrecto()
    {
        using var jugador = new Jugador("Dinamicas");
        Assert.Equal("Sara [HablandoSara]", Linea(jugador.Mirar(), "Sara"));
        // Sara talks first. After 2 seconds intro3_1 plays and the character talks; after 2 more,
        // ayuda3_1 plays and the plain recording panel appears.
        Assert.Contains("audio: intro3_1", jugador.Enviar("wait 2"));
        Assert.Equal("Personaje [PersonajeHablando]", Linea(jugador.Mirar(), "Personaje"));
        Assert.Contains("audio: ayuda3_1", jugador.Enviar("wait 2"));
        // The newline matches the object named exactly PanelGrabacion, not
        // PanelGrabacionIncorrecta.
        Assert.Contains("PanelGrabacion\n", jugador.Mirar());

        Assert.Contains("audio: fallo3_1", jugador.Enviar("key 2"));

        string pantalla = jugador.Mirar();
        Assert.DoesNotContain("PanelGrabacion\n", pantalla);
        Assert.Contains("PanelGrabacionIncorrecta", pantalla);
    }
}
