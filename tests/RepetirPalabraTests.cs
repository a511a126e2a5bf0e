/*
 * Tests for the word-repetition activity, driven through a Jugador that takes text commands
 * (click, say, wait, load, pick) and whose Mirar returns a text dump of the screen, read back with
 * Texto, Linea and Escena. Each test opens its own player in a using block, so no state carries
 * from one test to the next. They check wrapping through three words, spoken-word matching, WAV
 * recordings saved per word with a 20 s limit, toggling the micro, skipping to the end screen, and
 * the results and review scenes with their back buttons.
 */
using Xunit;
using static Jugador;
using static Partida;

public class RepetirPalabraTests
{
    [Fact]
    public void MuestraLasPalabrasLasDiceYLasRecorreDandoLaVuelta()
    {
        using var jugador = Actividad(1);
        string pantalla = jugador.Mirar();
        string primera = Texto(pantalla, "NombreImagen");
        // The counter shows the activity holds three words, so the wrap-around checks below use
        // positions 1 to 3.
        Assert.Equal("1/3", Texto(pantalla, "Contador"));
        Assert.Equal("Imagen texture " + primera, Linea(pantalla, "Imagen"));
        Assert.Contains("audio: " + primera, jugador.Enviar("click BotonAudio"));

        jugador.Enviar("click BotonSeguir");
        pantalla = jugador.Mirar();
        Assert.Equal("2/3", Texto(pantalla, "Contador"));
        Assert.NotEqual(primera, Texto(pantalla, "NombreImagen"));

        // Going back from 2/3 reaches 1/3, and one more step wraps to 3/3.
        jugador.Enviar("click BotonAnterior");
        jugador.Enviar("click BotonAnterior");
        Assert.Equal("3/3", Texto(jugador.Mirar(), "Contador"));
        // Going forward from the last word wraps to the first, which is again the word seen at the
        // start.
        jugador.Enviar("click BotonSeguir");
        pantalla = jugador.Mirar();
        Assert.Equal("1/3", Texto(pantalla, "Contador"));
        Assert.Equal(primera, Texto(pantalla, "NombreImagen"));
    }

    [Fact]
    public void DecirLaPalabraLaAciertaBloqueaLosBotonesYGuardaLaGrabacion()
    {
        using var jugador = Actividad(1);
        string palabra = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("say otra");
        // A word that does not match leaves the result text empty, so the micro is still listening
        // for the right one.
        Assert.Equal("", Texto(jugador.Mirar(), "TextoAcertado"));

        jugador.Enviar("say " + palabra);

        string pantalla = jugador.Mirar();
        Assert.Equal("Es correcto", Texto(pantalla, "TextoAcertado"));
        // After a hit the micro line loses its bracketed state tags (compare the tagged form
        // checked later), the skip button's collider is off and the audio button produces no audio
        // output.
        Assert.Equal("BotonMicro", Linea(pantalla, "BotonMicro"));
        Assert.Equal("BotonSkip collider off", Linea(pantalla, "BotonSkip"));
        Assert.DoesNotContain("audio:", jugador.Enviar("click BotonAudio"));
        // Exactly one recording exists, stored in a folder named after the word that was said.
        string grabacion = Assert.Single(jugador.Ficheros("Jugador/Grabaciones"));
        Assert.Equal(palabra, Path.GetFileName(Path.GetDirectoryName(grabacion)));
        // Standard WAV header checks: "RIFF" at offset 0, format 1 (PCM) at 20, 16 bits per sample
        // at 34, and the data size at 40 equal to the file length minus the 44-byte header.
        byte[] wav = File.ReadAllBytes(grabacion);
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
        Assert.Equal(1, BitConverter.ToInt16(wav, 20));
        Assert.Equal(16, BitConverter.ToInt16(wav, 34));
        Assert.Equal(wav.Length - 44, BitConverter.ToInt32(wav, 40));
    }

    [Fact]
    public void DecirLaPalabraPasadosVeinteSegundosGuardaLosVeinteGrabados()
    {
        using var jugador = Actividad(1);
        string palabra = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("wait 21");

        jugador.Enviar("say " + palabra);

        byte[] wav = File.ReadAllBytes(Assert.Single(jugador.Ficheros("Jugador/Grabaciones")));
        // Only the last 20 s are kept after 21 s of talking: 20 s × 44100 samples/s × 2 bytes per
        // 16-bit mono sample = 1,764,000 bytes of data.
        Assert.Equal(20 * 44100 * 2, BitConverter.ToInt32(wav, 40));
    }

    [Fact]
    public void PulsarElMicroOtraVezAntesDeAcertarDejaDeEscuchar()
    {
        using var jugador = Actividad(1);
        string palabra = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        // The second click stops listening, so saying the right word afterwards is not accepted.
        jugador.Enviar("click BotonMicro");

        jugador.Enviar("say " + palabra);

        Assert.Equal("", Texto(jugador.Mirar(), "TextoAcertado"));
    }

    [Fact]
    public void SaltarTodasLasPalabrasAbreElFinalYSiguienteVuelveALasActividades()
    {
        using var jugador = Actividad(1);
        for (int i = 0; i < 3; i++)
        {
            // Each skip marks the word "Saltada", and Seguir moves on; after the third word the
            // end text clone appears.
            jugador.Enviar("click BotonSkip");
            Assert.Equal("Saltada", Texto(jugador.Mirar(), "TextoAcertado"));
            jugador.Enviar("click BotonSeguir");
        }
        Assert.Contains("TextoFin(Clone) \"", jugador.Mirar());

        jugador.Enviar("click BotonSiguiente");

        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
    }

    [Fact]
    public void VolverDesdeLaActividadVuelveALasActividades()
    {
        using var jugador = Actividad(1);
        jugador.Enviar("click BotonVolver");
        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
    }

    [Fact]
    public void ConDictadoAciertaYTrasElSilencioElMicroQuedaSuelto()
    {
        using var jugador = new Jugador("Inicio");
        // Loads the dictation variant of the activity directly instead of going through Actividad.
        jugador.Enviar("load 1RepetirPalabraDictado");
        string palabra = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        // Talking past the 10 s recording
        for (int i = 0; i < 6; i++)
        {
            // Six rounds of a wrong word plus 2 s of waiting give 12 s of talking before the right
            // word.
            jugador.Enviar("say otra");
            jugador.Enviar("wait 2");
        }
        jugador.Enviar("say " + palabra);
        Assert.Equal("Es correcto", Texto(jugador.Mirar(), "TextoAcertado"));
        // Even after this long stretch of talking, a single recording is written for the hit.
        Assert.Single(jugador.Ficheros("Jugador/Grabaciones"));

        jugador.Enviar("click BotonSeguir");
        palabra = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        // While listening, the micro carries both tags; after 3 s of silence MicroPulsado drops
        // and only MicroConectado remains.
        Assert.Equal("BotonMicro [MicroPulsado, MicroConectado]", Linea(jugador.Mirar(), "BotonMicro"));
        jugador.Enviar("wait 3");
        Assert.Equal("BotonMicro [MicroConectado]", Linea(jugador.Mirar(), "BotonMicro"));

        // The micro has to be clicked again before a new word is heard.
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("say " + palabra);
        Assert.Equal("Es correcto", Texto(jugador.Mirar(), "TextoAcertado"));
    }

    [Fact]
    public void ResultadosListaLasPalabrasFalladasYAbreLaRevision()
    {
        using var jugador = Actividad(1);
        var saltadas = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            saltadas.Add(Texto(jugador.Mirar(), "NombreImagen"));
            jugador.Enviar("click BotonSkip");
            jugador.Enviar("click BotonSeguir");
        }

        jugador.Enviar("load Resultados");

        // The text has a double space and " / " before the skipped words, which are joined by ", "
        // in the order they were skipped.
        Assert.Equal("Las palabras falladas han sido:  / " + string.Join(", ", saltadas), Texto(jugador.Mirar(), "TextoResultados"));
        jugador.Enviar("click BotonAudios");
        Assert.Equal("scene RevisionAudios", Escena(jugador.Mirar()));
    }

    [Fact]
    public void VolverDeResultadosVuelveAlMenuQueLoAbrio()
    {
        using var jugador = Actividad(1);
        // Results opened from inside the activity go back to the activity selection screen.
        jugador.Enviar("load Resultados");
        jugador.Enviar("click BotonVolver");
        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
    }

    [Fact]
    public void LaRevisionListaLasGrabacionesDeCadaPalabraYLasReproduce()
    {
        using var jugador = Actividad(1);
        string primera = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("click BotonSeguir");
        string segunda = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("click BotonMicro");
        // Each recording is named by the second it ends in
        Thread.Sleep(1100);
        // This third click starts a new recording for the second word, and this time it ends with
        // a hit.
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("say " + segunda);
        jugador.Enviar("click BotonAnterior");
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("say " + primera);
        jugador.Enviar("load RevisionAudios");

        string pantalla = jugador.Mirar();
        string palabra = Texto(pantalla, "Texto");
        Assert.Contains(palabra, new[] { primera, segunda });
        // The shown word's dropdown lists two recordings, numbered 0 and 1, with the first one
        // selected.
        Assert.Equal($"Desplegable options {palabra} 0|{palabra} 1 value 0", Linea(pantalla, "Desplegable"));
        Assert.Contains("audio: AudioClip", jugador.Enviar("click Boton"));
        // After this pick, the first dropdown stays at 0 and the second one, read with Linea's
        // index 2, moves to 1.
        jugador.Enviar("pick Desplegable 1 2");
        pantalla = jugador.Mirar();
        Assert.EndsWith("value 0", Linea(pantalla, "Desplegable"));
        Assert.EndsWith("value 1", Linea(pantalla, "Desplegable", 2));
        Assert.Contains("audio: AudioClip", jugador.Enviar("click Boton 2"));

        jugador.Enviar("click BotonVolver");
        // Back from the review goes to Inicio, not to the activity selection screen.
        Assert.Equal("scene Inicio", Escena(jugador.Mirar()));
    }

    [Fact]
    public void LaRevisionSinGrabacionesSoloAvisa()
    {
        using var jugador = new Jugador("Inicio");
        // Without a recordings folder, loading the review only logs a warning and builds no
        // recording list.
        Assert.Contains("warning: La carpeta raíz no existe", jugador.Enviar("load RevisionAudios"));
        Assert.DoesNotContain("BotonGrabaciones", jugador.Mirar());
    }
}
