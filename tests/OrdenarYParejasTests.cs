/*
 * Tests of activity 3, which sorts four pictures into two boxes by whether their word holds p, and
 * of activity 4, a memory game of eight face-down cards. Both open through Partida.Actividad and
 * read each picture's word from the third field of its ImagenN line with Dibujo.
 */
using Xunit;
using static Jugador;
using static Partida;

public class DiscriminacionFonemaTests
{
    /// <summary>
    /// Returns the target box for a drag. With bien true, a word containing p goes to Caja1 and any
    /// other word to Caja2; bien false swaps them, so a p word with false gives Caja2.
    /// </summary>
    private static string Caja(string palabra, bool bien) => palabra.Contains('p') == bien ? "Caja1" : "Caja2";

    [Fact]
    public void ColocarCadaImagenEnSuCajaTerminaLaActividad()
    {
        using var jugador = Actividad(3);
        string pantalla = jugador.Mirar();
        Assert.Equal("p", Texto(pantalla, "TextoFonema"));
        string[] palabras = Enumerable.Range(1, 4).Select(n => Dibujo(pantalla, n)).ToArray();
        // Two of the four words contain p, and the word labels stay hidden until a mistake.
        Assert.Equal(2, palabras.Count(p => p.Contains('p')));
        Assert.DoesNotContain("TextoPalabra1", pantalla);

        // A drag onto a non-box plays nothing. A wrong box plays error and shows the word under
        // image 1, with no audio button for it.
        Assert.DoesNotContain("audio:", jugador.Enviar("drag Imagen1 BotonReiniciar"));
        Assert.Contains("audio: error", jugador.Enviar($"drag Imagen1 {Caja(palabras[0], false)}"));
        pantalla = jugador.Mirar();
        Assert.Equal(palabras[0], Texto(pantalla, "TextoPalabra1"));
        Assert.DoesNotContain("BotonAudio1", pantalla);
        jugador.Enviar($"drag Imagen1 {Caja(palabras[0], false)}");
        Assert.Contains("audio: " + palabras[1], jugador.Enviar("click BotonAudio2"));

        // Correct drags of all four images, each playing acierto, end the activity with every
        // collider off; restarting removes the end text and turns the colliders back on.
        for (int n = 1; n <= 4; n++)
            Assert.Contains("audio: acierto", jugador.Enviar($"drag Imagen{n} {Caja(palabras[n - 1], true)}"));

        pantalla = jugador.Mirar();
        Assert.Contains("TextoFin(Clone) \"", pantalla);
        Assert.All(Enumerable.Range(1, 4), n => Assert.EndsWith("collider off", Linea(pantalla, "Imagen" + n)));
        jugador.Enviar("click BotonReiniciar");
        pantalla = jugador.Mirar();
        Assert.DoesNotContain("TextoFin(Clone)", pantalla);
        Assert.DoesNotContain("collider off", Linea(pantalla, "Imagen1"));
        jugador.Enviar("click BotonSkip");
        jugador.Enviar("click BotonSiguiente");
        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
    }

    [Fact]
    public void SaltarFallaLasCuatroPalabras()
    {
        using var jugador = Actividad(3);
        string pantalla = jugador.Mirar();
        // Both lists are sorted so the order in which Resultados lists failed words after " / "
        // does not matter.
        string[] palabras = Enumerable.Range(1, 4).Select(n => Dibujo(pantalla, n)).OrderBy(p => p).ToArray();

        jugador.Enviar("click BotonSkip");

        Assert.Contains("TextoFin(Clone) \"", jugador.Mirar());
        jugador.Enviar("load Resultados");
        string[] falladas = Texto(jugador.Mirar(), "TextoResultados").Split(" / ")[1].Split(", ");
        Assert.Equal(palabras, falladas.OrderBy(p => p));
    }
}

public class ParejasTests
{
    [Fact]
    public void EncontrarLasParejasYDecirLasTerminaLaActividad()
    {
        using var jugador = Actividad(4);
        string pantalla = jugador.Mirar();
        string[] cartas = Enumerable.Range(1, 8).Select(n => Dibujo(pantalla, n)).ToArray();
        // Each of the four words is on exactly two cards, and after 2 seconds all eight cards are
        // face down.
        Assert.All(cartas.GroupBy(c => c), g => Assert.Equal(2, g.Count()));
        Assert.Equal(4, cartas.Distinct().Count());
        jugador.Enviar("wait 2");
        Assert.All(Enumerable.Range(1, 8), n => Assert.Equal($"Imagen{n} sprite reverso", Linea(jugador.Mirar(), "Imagen" + n)));

        // Two different cards turn back on the next click
        int otra = Array.FindIndex(cartas, c => c != cartas[0]) + 1;
        // These card numbers are 1-based. For cards x, y, x, z and so on, otra is 2, the first
        // card unlike card 1, and pareja is 3, the last card equal to it.
        int pareja = Array.LastIndexOf(cartas, cartas[0]) + 1;
        Assert.Contains("audio: " + cartas[0], jugador.Enviar("click Imagen1"));
        jugador.Enviar("click Imagen" + otra);
        // This third click turns the mismatched Imagen1 and otra back. Clicking Imagen1 again
        // completes the pair, which is shown on the object named just Imagen while other cards are
        // blocked.
        jugador.Enviar("click Imagen" + pareja);
        pantalla = jugador.Mirar();
        Assert.Equal("Imagen1 sprite reverso", Linea(pantalla, "Imagen1"));
        Assert.Equal($"Imagen{otra} sprite reverso", Linea(pantalla, "Imagen" + otra));
        jugador.Enviar("click Imagen1");
        pantalla = jugador.Mirar();
        Assert.Equal("Imagen sprite " + cartas[0], Linea(pantalla, "Imagen"));
        Assert.EndsWith("collider off", Linea(pantalla, "Imagen" + otra));

        // Recording and saying the word closes the pair panel, leaves the matched card disabled
        // and stores one recording in a folder named after the word.
        jugador.Enviar("click BotonGrabar");
        jugador.Enviar("say " + cartas[0]);
        pantalla = jugador.Mirar();
        Assert.DoesNotContain("PanelPareja(Clone)", pantalla);
        Assert.Equal($"Imagen{otra} sprite reverso", Linea(pantalla, "Imagen" + otra));
        Assert.EndsWith("collider off", Linea(pantalla, "Imagen" + pareja));
        Assert.Equal(cartas[0], Path.GetFileName(Path.GetDirectoryName(Assert.Single(jugador.Ficheros("Jugador/Grabaciones")))));

        // The other pairs are opened and skipped, and Resultados ends with those words in order of
        // first appearance.
        foreach (string palabra in cartas.Distinct().Skip(1))
        {
            jugador.Enviar("click Imagen" + (Array.IndexOf(cartas, palabra) + 1));
            jugador.Enviar("click Imagen" + (Array.LastIndexOf(cartas, palabra) + 1));
            jugador.Enviar("click BotonSkip");
        }
        Assert.Contains("TextoFin(Clone) \"", jugador.Mirar());

        // Restarting deals the cards again
        var repartos = new List<string>();
        // The test fails only if both of the two restarts deal the same cards as the first deal.
        for (int k = 0; k < 2; k++)
        {
            jugador.Enviar("click BotonReiniciar");
            pantalla = jugador.Mirar();
            repartos.Add(string.Join(" ", Enumerable.Range(1, 8).Select(n => Dibujo(pantalla, n))));
        }
        Assert.Contains(repartos, r => r != string.Join(" ", cartas));
        jugador.Enviar("load Resultados");
        Assert.EndsWith(string.Join(", ", cartas.Distinct().Skip(1)), Texto(jugador.Mirar(), "TextoResultados"));
    }
}
