/*
 * Tests of the title, the main menu and the phoneme choice, each running its own Jugador and
 * reading the scene line of look after clicks. The chosen phoneme is checked both in the word
 * pairs the player prints and in the word an activity later shows.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Partida;

public class MenuTests
{
    [Fact]
    public void ElTituloLatePulsandoseYAbreInicio()
    {
        using var jugador = new Jugador();
        var escalas = new HashSet<string>();
        // The title pulses over time, so eight looks are gathered in a set, and both the 1.2 and
        // 0.8 scale lines must be among them.
        for (int i = 0; i < 8; i++)
            escalas.Add(Jugador.Linea(jugador.Mirar(), "Titulo"));
        Assert.Contains("Titulo sprite titulo scale 1.2", escalas);
        Assert.Contains("Titulo sprite titulo scale 0.8", escalas);

        jugador.Enviar("click Titulo");

        Assert.Equal("scene Inicio", Escena(jugador.Mirar()));
    }

    [Fact]
    public void ElMenuAbreCadaPantallaYSalir()
    {
        using var jugador = new Jugador("Inicio");
        jugador.Enviar("click BotonFonema");
        Assert.Equal("scene EleccionFonema", Escena(jugador.Mirar()));
        jugador.Enviar("click BotonVolver");
        jugador.Enviar("click BotonCreditos");
        Assert.Equal("scene Creditos", Escena(jugador.Mirar()));
        jugador.Enviar("click BotonVolver");
        Assert.Equal("scene Inicio", Escena(jugador.Mirar()));
        jugador.Enviar("click Actividades");
        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
        jugador.Enviar("click BotonVolver");

        jugador.Enviar("click BotonSalir");

        Assert.True(jugador.Termino());
    }

    [Fact]
    public void ElegirFonemaGuardaElFonemaYLasPalabrasSeEligenConEl()
    {
        using var jugador = new Jugador("Inicio");
        jugador.Enviar("click BotonFonema");
        string pantalla = jugador.Mirar();
        Assert.Equal(new[] { "p", "t", "s" }, Regex.Matches(pantalla, "^ *Texto \"(.)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
        // The buttons read p, t and s. The third is off, so clicking it stays on EleccionFonema.
        Assert.Equal("BotonPrefijo(Clone) button off", Jugador.Linea(pantalla, "BotonPrefijo(Clone)", 3));

        jugador.Enviar("click BotonPrefijo(Clone) 3");
        Assert.Equal("scene EleccionFonema", Escena(jugador.Mirar()));

        // The output of this click is kept: choosing t prints six lines of two words, each
        // starting with t.
        string registro = jugador.Enviar("click BotonPrefijo(Clone) 2");

        Assert.Equal("scene Inicio", Escena(jugador.Mirar()));
        string[] pares = Regex.Matches(registro, @"^(\w+) (\w+)$", RegexOptions.Multiline).Select(m => m.Value).ToArray();
        Assert.Equal(6, pares.Length);
        Assert.All(pares, par => Assert.StartsWith("t", par));
    }

    [Fact]
    public void ElegirFonemaDesdeLasActividadesVuelveALasActividades()
    {
        using var jugador = new Jugador("Inicio");
        jugador.Enviar("click Actividades");
        jugador.Enviar("click BotonFonema");

        // When the phoneme is chosen from the activities menu, the game returns there instead of
        // to Inicio, and Actividad1 shows a word containing t.
        jugador.Enviar("click BotonPrefijo(Clone) 2");

        Assert.Equal("scene EleccionActividad", Escena(jugador.Mirar()));
        jugador.Enviar("click Actividad1");
        Assert.Contains("t", Jugador.Texto(jugador.Mirar(), "NombreImagen"));
    }
}
