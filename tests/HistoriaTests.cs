using System.Text.Json;
using Xunit;

public class HistoriaTests
{
    private static JsonElement[] Entradas(string fichero) =>
        JsonDocument.Parse(File.ReadAllText(fichero)).RootElement.EnumerateArray().ToArray();

    [Fact]
    public void EntradaEnEscenaAbreUnRegistroNuevoYLosEventosSeAnaden()
    {
        using var jugador = new Jugador("Calle");
        string registro = Assert.Single(jugador.Ficheros("Jugador/Eventos"));
        Assert.EndsWith("Game_Log.json", registro);
        Assert.Equal("Entrada en el escenario", Entradas(registro)[0].GetProperty("evento").GetString());

        jugador.Enviar("click Pausa");

        Assert.Equal(registro, Assert.Single(jugador.Ficheros("Jugador/Eventos")));
        JsonElement[] entradas = Entradas(registro);
        Assert.Equal(new[] { "Entrada en el escenario", "Juego en pausa" }, entradas.Select(e => e.GetProperty("evento").GetString()));
        Assert.All(entradas, e => Assert.Matches(@"^\d\d-\d\d-\d{4}$", e.GetProperty("fecha").GetString()));
        Assert.All(entradas, e => Assert.False(string.IsNullOrEmpty(e.GetProperty("hora").GetString())));
    }
}
