/*
 * Tests of single pieces: the phoneme picture browser, the record button, the Pruebas helpers, the
 * minigame result file and the log text of each action. Most drive a Jugador, but the minigame and
 * dictionary tests call Informacion, Diccionario and Acciones_Log directly inside the test
 * process.
 */
using System.Text.Json;
using Enum_Log;
using Xunit;
using static Jugador;
using static Partida;

public class PiezasTests
{
    [Fact]
    public void LasImagenesDelFonemaSeRecorrenDicenYAciertan()
    {
        using var jugador = new Jugador("Inicio");
        jugador.Enviar("load ImagenesFonema");
        string pantalla = jugador.Mirar();
        // The browser starts at 1/21 on capa. Stepping back from the first picture shows sopa, and
        // two steps forward land on the second picture, lupa.
        Assert.Equal("1/21", Texto(pantalla, "Contador"));
        Assert.Equal("Imagen texture capa", Linea(pantalla, "Imagen"));
        Assert.Contains("audio: capa", jugador.Enviar("click BotonAudio"));
        jugador.Enviar("click BotonAnterior");
        Assert.Equal("Imagen texture sopa", Linea(jugador.Mirar(), "Imagen"));
        jugador.Enviar("click BotonSiguiente");
        jugador.Enviar("click BotonSiguiente");
        pantalla = jugador.Mirar();
        Assert.Equal("2/21", Texto(pantalla, "Contador"));
        Assert.Equal("Imagen texture lupa", Linea(pantalla, "Imagen"));

        // Saying the shown word marks it correct, clears the micro button's state and disables
        // skip.
        jugador.Enviar("click BotonMicro");
        jugador.Enviar("say lupa");

        pantalla = jugador.Mirar();
        Assert.Equal("Es correcto", Texto(pantalla, "TextoAcertado"));
        Assert.Equal("BotonMicro", Linea(pantalla, "BotonMicro"));
        Assert.Equal("BotonSkip collider off", Linea(pantalla, "BotonSkip"));
        jugador.Enviar("click BotonVolver");
        Assert.Equal("scene EleccionFonema", Escena(jugador.Mirar()));

        // The first prefix button chooses p, and activity 1 must then accept its own word without
        // printing an exception.
        jugador.Enviar("click BotonPrefijo(Clone)");
        jugador.Enviar("click Actividades");
        jugador.Enviar("click Actividad1");
        string palabra = Texto(jugador.Mirar(), "NombreImagen");
        jugador.Enviar("click BotonMicro");
        Assert.DoesNotContain("exception", jugador.Enviar("say " + palabra));
        Assert.Equal("Es correcto", Texto(jugador.Mirar(), "TextoAcertado"));
    }

    [Fact]
    public void ElBotonDeGrabarGrabaYAlSegundoClicReproduce()
    {
        using var jugador = new Jugador("Pruebas");
        // setGrabarTrue prints nothing and leaves the button pressed; the first click plays
        // nothing and the second plays the recording.
        Assert.Equal("", jugador.Enviar("send BotonGrabar setGrabarTrue").Trim());
        Assert.Equal("BotonGrabar [MicroPulsado]", Linea(jugador.Mirar(), "BotonGrabar"));
        Assert.DoesNotContain("audio:", jugador.Enviar("click BotonGrabar"));
        Assert.Contains("audio: Microfono", jugador.Enviar("click BotonGrabar"));
    }

    [Fact]
    public void LasPiezasDePruebasAvisanAlternanLaVentanaYComparan()
    {
        using var jugador = new Jugador();
        // Loading Pruebas prints exactly one warning. Each BotonVentana click toggles the window's
        // canvas, and the two comparators print the matching and the non-matching text.
        Assert.Equal("warning: No se encontró un componente Button en el botón.", jugador.Enviar("load Pruebas").Trim());
        Assert.Equal("Ventana canvas off", Linea(jugador.Mirar(), "Ventana"));
        jugador.Enviar("click BotonVentana");
        Assert.Equal("Ventana", Linea(jugador.Mirar(), "Ventana"));
        jugador.Enviar("click BotonVentana");
        Assert.Equal("Ventana canvas off", Linea(jugador.Mirar(), "Ventana"));
        Assert.Contains("¡Coinciden!", jugador.Enviar("click Comparador1"));
        Assert.Contains("No coinciden.mesa, pato", jugador.Enviar("click Comparador2"));
    }

    [Fact]
    public void ElResultadoDeUnMinijuegoSeGuardaEnSuPropioFichero()
    {
        // The working directory belongs to the whole process, so it is changed only around Save
        // and restored in finally even if Save throws.
        string anterior = Directory.GetCurrentDirectory();
        string carpeta = Directory.CreateTempSubdirectory("minijuego").FullName;
        try
        {
            Directory.SetCurrentDirectory(carpeta);
            Informacion.Instance.Save("p", "3 aciertos");
        }
        finally
        {
            Directory.SetCurrentDirectory(anterior);
        }
        // Save writes one file under Jugador/Minijuegos named by date and time digits followed by
        // the given name, here p. It holds one entry whose evento is the passed text and whose
        // fecha is today in dd-MM-yyyy.
        string fichero = Assert.Single(Directory.GetFiles(Path.Combine(carpeta, "Jugador/Minijuegos")));
        Assert.Matches(@"^\d\d-\d\d-\d{4}-\d\d-\d\d-\d\dp\.json$", Path.GetFileName(fichero));
        JsonElement entrada = Assert.Single(JsonDocument.Parse(File.ReadAllText(fichero)).RootElement.EnumerateArray());
        Assert.Equal("3 aciertos", entrada.GetProperty("evento").GetString());
        Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), entrada.GetProperty("fecha").GetString());
        Assert.False(string.IsNullOrEmpty(entrada.GetProperty("hora").GetString()));
        Directory.Delete(carpeta, true);
    }

    [Fact]
    public void CadaAccionDaElTextoDeLosRegistros()
    {
        var diccionario = new Diccionario();
        // Each action's text must equal the dictionary entry for its key, and a value outside the
        // enum, such as 99, gives NINGUN VALOR DADO.
        Assert.Equal(diccionario.getDiccionario("Entrada_Escenario"), Acciones_Log.Entrada_Escenario.GetString());
        Assert.Equal(diccionario.getDiccionario("Pausa"), Acciones_Log.Juego_Pausa.GetString());
        Assert.Equal(diccionario.getDiccionario("Reanudado"), Acciones_Log.Juego_Reaunudado.GetString());
        Assert.Equal(diccionario.getDiccionario("Salida"), Acciones_Log.Salida_Juego.GetString());
        Assert.Equal(diccionario.getDiccionario("Objeto_Pulsado"), Acciones_Log.Objeto_Inventario_Pulsado.GetString());
        Assert.Equal(diccionario.getDiccionario("Entrada_Dinamica"), Acciones_Log.Entrada_Dinamica.GetString());
        Assert.Equal(diccionario.getDiccionario("Comienzo_Grabacion"), Acciones_Log.Comienzo_Grabacion.GetString());
        Assert.Equal(diccionario.getDiccionario("Grabacion_Correcta"), Acciones_Log.Grabacion_Correcta.GetString());
        Assert.Equal(diccionario.getDiccionario("Grabacion_Incorrecta"), Acciones_Log.Grabacion_Incorrecta.GetString());
        Assert.Equal(diccionario.getDiccionario("Fin_Grabacion"), Acciones_Log.Fin_Grabacion.GetString());
        Assert.Equal(diccionario.getDiccionario("Click_Altavoz"), Acciones_Log.Click_Altavoz.GetString());
        Assert.Equal(diccionario.getDiccionario("Salida_Dinamica"), Acciones_Log.Salida_Dinamica.GetString());
        Assert.Equal(diccionario.getDiccionario("Boton_Correcto"), Acciones_Log.Boton_Correcto.GetString());
        Assert.Equal(diccionario.getDiccionario("Boton_Incorrecto"), Acciones_Log.Boton_Incorrecto.GetString());
        Assert.Equal("NINGUN VALOR DADO", ((Acciones_Log)99).GetString());
    }
}
