/*
 * Drives three word activities the way a player would and checks what the screen shows.
 * Actividad(n) opens activity n, Mirar returns the screen as text, and Enviar sends a command such
 * as "click Name" or "load Scene" and returns what it printed. The static helpers read names,
 * sprites and quoted texts out of that screen text. Each activity is either played to its end or
 * skipped, and the skips are checked on the Resultados screen, whose text after " / " lists the
 * failed words.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Jugador;
using static Partida;

public class SeleccionCorrectaTests
{
    /// <summary>
    /// Single fails the test unless exactly one of Imagen1 to Imagen6 shows the sprite named after
    /// the word.
    /// </summary>
    private static int Posicion(string pantalla, string palabra) =>
        Enumerable.Range(1, 6).Single(k => Linea(pantalla, "Imagen" + k) == $"Imagen{k} sprite {palabra}");

    [Fact]
    public void ElegirLaImagenDeLaPalabraAvanzaHastaElFinal()
    {
        using var jugador = Actividad(2);
        string pantalla = jugador.Mirar();
        // The six pictures of a round must all differ, or the word's picture could not be picked
        // out.
        Assert.Equal(6, Enumerable.Range(1, 6).Select(k => Linea(pantalla, "Imagen" + k)).Distinct().Count());
        Assert.Contains("audio: " + Texto(pantalla, "Palabra"), jugador.Enviar("click BotonAudio"));
        for (int i = 1; i <= 6; i++)
        {
            pantalla = jugador.Mirar();
            Assert.Equal(i + "/6", Texto(pantalla, "Contador"));
            int correcta = Posicion(pantalla, Texto(pantalla, "Palabra"));
            if (i == 1)
            {
                // correcta % 6 + 1 is the next picture, wrapping around: 3 gives 4 and 6 gives 1,
                // so it is always a wrong one. The counter check in the next round shows that this
                // miss did not advance the round.
                jugador.Enviar("click Imagen" + (correcta % 6 + 1));
                Assert.Equal("Incorrecto", Texto(jugador.Mirar(), "TextoAcertado"));
            }
            jugador.Enviar("click Imagen" + correcta);
        }
        pantalla = jugador.Mirar();
        Assert.Equal("Correcto", Texto(pantalla, "TextoAcertado"));
        // After the last word, a cloned end panel with a quoted text appears.
        Assert.Contains("TextoFin(Clone) \"", pantalla);

        jugador.Enviar("click BotonSiguiente");

        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
    }

    [Fact]
    public void SaltarFallaLaPalabraYLasQueQuedan()
    {
        using var jugador = Actividad(2);
        string pantalla = jugador.Mirar();
        jugador.Enviar("click Imagen" + Posicion(pantalla, Texto(pantalla, "Palabra")));
        pantalla = jugador.Mirar();
        // These are the pictures shown after one correct answer; the skipped word and those still
        // to come must be among them.
        var restantes = Enumerable.Range(1, 6).Select(k => Dibujo(pantalla, k))
            .ToHashSet();

        jugador.Enviar("click BotonSkip");

        Assert.Contains("TextoFin(Clone) \"", jugador.Mirar());
        jugador.Enviar("load Resultados");
        // Of six words, one was answered and five were skipped, so the part after " / " lists five
        // failed words, the current one first.
        string[] falladas = Texto(jugador.Mirar(), "TextoResultados").Split(" / ")[1].Split(", ");
        Assert.Equal(5, falladas.Length);
        Assert.Equal(Texto(pantalla, "Palabra"), falladas[0]);
        Assert.Subset(restantes, falladas.ToHashSet());
    }
}

public class SilabasCorrectasTests
{
    /// <summary>
    /// Collects the quoted text of every indented line named after the word; here these are the
    /// word's syllables, in order.
    /// </summary>
    private static string[] Silabas(string pantalla, string palabra) =>
        Regex.Matches(pantalla, "^ *" + palabra + " \"(.*)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void MarcarLasSilabasDelFonemaPasaALaSiguientePalabra()
    {
        using var jugador = Actividad(5);
        string pantalla = jugador.Mirar();
        string palabra = Texto(pantalla, "TextoPalabra");
        Assert.Equal("1/3", Texto(pantalla, "Contador"));
        Assert.Equal("Imagen sprite " + palabra, Linea(pantalla, "Imagen"));
        Assert.Contains("audio: " + palabra, jugador.Enviar("click BotonAudio1"));
        string[] silabas = Silabas(pantalla, palabra);
        Assert.Equal(palabra, string.Concat(silabas));

        // Checking with nothing marked is judged wrong and keeps the word.
        jugador.Enviar("click BotonComprobar");
        Assert.Equal("Selección incorrecta", Texto(jugador.Mirar(), "TextoAcierto"));
        // The first click presses the syllable button and a second click releases it, so the loop
        // below starts with nothing marked.
        jugador.Enviar("click BotonSilaba 1");
        Assert.Equal("BotonSilaba sprite botonPulsado", Linea(jugador.Mirar(), "BotonSilaba"));
        jugador.Enviar("click BotonSilaba 1");
        Assert.Equal("BotonSilaba sprite botonSinPulsar", Linea(jugador.Mirar(), "BotonSilaba"));
        for (int i = 0; i < silabas.Length; i++)
            if (silabas[i].Contains('p')) jugador.Enviar("click BotonSilaba " + (i + 1));

        jugador.Enviar("click BotonComprobar");

        pantalla = jugador.Mirar();
        Assert.Equal("2/3", Texto(pantalla, "Contador"));
        Assert.NotEqual(palabra, Texto(pantalla, "TextoPalabra"));
        Assert.DoesNotContain("TextoAcierto \"", pantalla);
    }

    [Fact]
    public void SaltarFallaLaPalabraYTrasTresPalabrasTermina()
    {
        using var jugador = Actividad(5);
        var saltadas = new List<string>();
        for (int i = 1; i <= 3; i++)
        {
            string pantalla = jugador.Mirar();
            Assert.Equal(i + "/3", Texto(pantalla, "Contador"));
            saltadas.Add(Texto(pantalla, "TextoPalabra"));
            jugador.Enviar("click BotonSkip");
        }
        Assert.Contains("TextoFin(Clone) \"", jugador.Mirar());
        jugador.Enviar("load Resultados");
        // The three skipped words appear as the failed list, in the order they were skipped.
        Assert.EndsWith(string.Join(", ", saltadas), Texto(jugador.Mirar(), "TextoResultados"));
    }
}

public class ParesMinimosTests
{
    // The word of the pair that holds the phoneme (p): 1 for the left picture, 2 for the right.
    private static int Correcta(string pantalla) => Dibujo(pantalla, 1).StartsWith("p") ? 1 : 2;

    [Fact]
    public void MarcarLaPalabraConElFonemaAciertaYLosFallosDanAyudas()
    {
        using var jugador = Actividad(6);
        string pantalla = jugador.Mirar();
        Assert.Equal("1/3", Texto(pantalla, "Contador"));
        Assert.DoesNotContain("TextoPalabra1", pantalla);
        // 3 - Correcta swaps 1 and 2, for example a correct left word 1 gives the wrong word 2.
        int mal = 3 - Correcta(pantalla);
        string salida = jugador.Enviar("click BotonMarcado" + mal);
        pantalla = jugador.Mirar();
        Assert.Contains("audio: error", salida);
        Assert.Contains("sprite botonFallo", Linea(pantalla, "BotonMarcado" + mal));
        Assert.Equal("Selección incorrecta", Texto(pantalla, "TextoFallo"));
        // A miss reveals the left word's text as a hint, but no audio button yet.
        Assert.Equal(Dibujo(pantalla, 1), Texto(pantalla, "TextoPalabra1"));
        Assert.DoesNotContain("BotonAudio1", pantalla);

        jugador.Enviar("click BotonComprobar");
        pantalla = jugador.Mirar();
        Assert.Equal("2/3", Texto(pantalla, "Contador"));
        // Round 2 starts with a second miss, after which both words can be played as audio.
        jugador.Enviar("click BotonMarcado" + (3 - Correcta(pantalla)));
        Assert.Contains("audio: " + Dibujo(pantalla, 1), jugador.Enviar("click BotonAudio1"));
        Assert.Contains("audio: " + Dibujo(pantalla, 2), jugador.Enviar("click BotonAudio2"));

        jugador.Enviar("click BotonComprobar");
        pantalla = jugador.Mirar();
        int bien = Correcta(pantalla);
        salida = jugador.Enviar("click BotonMarcado" + bien);
        Assert.Contains("audio: acierto", salida);
        Assert.Contains("sprite botonPulsado", Linea(jugador.Mirar(), "BotonMarcado" + bien));

        jugador.Enviar("click BotonComprobar");

        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
    }

    [Fact]
    public void SaltarFallaLaPalabraCorrectaYPasaAlSiguientePar()
    {
        using var jugador = Actividad(6);
        string pantalla = jugador.Mirar();
        string correcta = Dibujo(pantalla, Correcta(pantalla));

        jugador.Enviar("click BotonSkip");

        Assert.Equal("2/3", Texto(jugador.Mirar(), "Contador"));
        jugador.Enviar("load Resultados");
        // A skipped pair records only its correct word, so that word alone follows " / ".
        Assert.EndsWith(" / " + correcta, Texto(jugador.Mirar(), "TextoResultados"));
    }
}
