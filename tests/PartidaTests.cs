/*
 * Tests of a full game and of practising each activity alone, both starting from Inicio.
 * SaltarTodo plays any of the six activity scenes by skipping every word, and it records what was
 * shown and what counted as failed so the caller can compare that with Resultados. The full-game
 * test reads each scene's name from the screen instead of assuming an order.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Jugador;
using static Partida;

public class PartidaTests
{
    /// <summary>
    /// Listed in the order of the ActividadN buttons, so Actividades[n - 1] is the scene that
    /// ActividadN opens.
    /// </summary>
    private static readonly string[] Actividades =
    {
        "1RepetirPalabra", "2SeleccionCorrecta", "3ActividadDiscriminacionFonema", "4ActividadParejas",
        "5ActividadSilabasCorrectas", "6ActividadParesMinimos",
    };

    // Skips every word of the activity shown; returns the words it showed and those it failed.
    private static (List<string> vistas, List<string> falladas) SaltarTodo(Jugador jugador, string escena)
    {
        var vistas = new List<string>();
        var falladas = new List<string>();
        string pantalla = jugador.Mirar();
        // Each case reads words the way that scene shows them: as text in activities 1 and 5, as
        // pictures in 2, 3 and 4, and in 6 as the one of two pictures whose word starts with p.
        switch (escena)
        {
            case "1RepetirPalabra":
                // Activities 1, 5 and 6 show one item per round over three rounds, so the word is
                // read again before each skip.
                for (int i = 0; i < 3; i++)
                {
                    falladas.Add(Texto(jugador.Mirar(), "NombreImagen"));
                    jugador.Enviar("click BotonSkip");
                    jugador.Enviar("click BotonSeguir");
                }
                vistas.AddRange(falladas);
                break;
            case "2SeleccionCorrecta":
                vistas.AddRange(Enumerable.Range(1, 6).Select(n => Dibujo(pantalla, n)));
                falladas.AddRange(vistas);
                jugador.Enviar("click BotonSkip");
                break;
            case "3ActividadDiscriminacionFonema":
                vistas.AddRange(Enumerable.Range(1, 4).Select(n => Dibujo(pantalla, n)));
                falladas.AddRange(vistas);
                jugador.Enviar("click BotonSkip");
                break;
            case "4ActividadParejas":
                string[] cartas = Enumerable.Range(1, 8).Select(n => Dibujo(pantalla, n)).ToArray();
                // The cards must be dealt face down before they are clicked; each distinct pair is
                // then opened and skipped.
                jugador.Enviar("wait 2");
                foreach (string palabra in cartas.Distinct())
                {
                    jugador.Enviar("click Imagen" + (Array.IndexOf(cartas, palabra) + 1));
                    jugador.Enviar("click Imagen" + (Array.LastIndexOf(cartas, palabra) + 1));
                    jugador.Enviar("click BotonSkip");
                    vistas.Add(palabra);
                }
                falladas.AddRange(vistas);
                break;
            case "5ActividadSilabasCorrectas":
                for (int i = 0; i < 3; i++)
                {
                    falladas.Add(Texto(jugador.Mirar(), "TextoPalabra"));
                    jugador.Enviar("click BotonSkip");
                }
                vistas.AddRange(falladas);
                break;
            case "6ActividadParesMinimos":
                for (int i = 0; i < 3; i++)
                {
                    pantalla = jugador.Mirar();
                    falladas.Add(Dibujo(pantalla, 1).StartsWith("p") ? Dibujo(pantalla, 1) : Dibujo(pantalla, 2));
                    jugador.Enviar("click BotonSkip");
                }
                // Activity 6 skips the end text check and the Siguiente click; after its three
                // skips the next scene has to be up already.
                return (vistas, falladas);
        }
        Assert.Contains("TextoFin(Clone) \"", jugador.Mirar());
        jugador.Enviar("click BotonSiguiente");
        return (vistas, falladas);
    }

    [Fact]
    public void UnaPartidaRecorreLasSeisActividadesYTerminaEnResultados()
    {
        using var jugador = new Jugador("Inicio");
        jugador.Enviar("click Inicio");
        var orden = new List<string>();
        var vistas = new List<string>();
        var falladas = new List<string>();
        // Sorting both lists checks that each activity appears exactly once, in whatever order the
        // game picks.
        for (int i = 0; i < 6; i++)
        {
            string escena = Escena(jugador.Mirar()).Substring("scene ".Length);
            orden.Add(escena);
            var (v, f) = SaltarTodo(jugador, escena);
            vistas.AddRange(v);
            falladas.AddRange(f);
        }
        Assert.Equal(Actividades.OrderBy(a => a), orden.OrderBy(a => a));
        // No shown word repeats across activities.
        Assert.Equal(vistas.Count, vistas.Distinct().Count());

        string pantalla = jugador.Mirar();
        Assert.Equal("scene Resultados", Escena(pantalla));
        // The failed words come after " / ", separated by commas, and sorted they must equal every
        // skipped word.
        Assert.Equal(falladas.OrderBy(p => p), Texto(pantalla, "TextoResultados").Split(" / ")[1].Split(", ").OrderBy(p => p));

        string salida = jugador.Enviar("click BotonVolver");
        Assert.Equal("scene Inicio", Escena(jugador.Mirar()));
        // Leaving Resultados prints six two-word lines and returns to Inicio.
        Assert.Equal(6, Regex.Matches(salida, @"^\w+ \w+$", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void CadaActividadSePracticaSolaYVuelveAlMenuDeActividades()
    {
        using var jugador = new Jugador("Inicio");
        jugador.Enviar("click Actividades");
        for (int n = 1; n <= 6; n++)
        {
            jugador.Enviar("click Actividad" + n);
            Assert.Equal("scene " + Actividades[n - 1], Escena(jugador.Mirar()));
            jugador.Enviar("click BotonVolver");
            Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
        }
    }
}
