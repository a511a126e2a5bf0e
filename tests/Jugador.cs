using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

// Starts the player (Example.dll) in a working folder of its own, types commands and reads
// what it prints up to each prompt.
public sealed class Jugador : IDisposable
{
    private readonly Process proceso;
    private readonly StringBuilder salida = new StringBuilder();
    private int leido;
    public string Carpeta { get; }

    public Jugador(string escena = null)
    {
        Carpeta = Directory.CreateTempSubdirectory("juego").FullName;
        var inicio = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = Carpeta,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        inicio.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        if (escena != null) inicio.ArgumentList.Add(escena);
        proceso = Process.Start(inicio);
        new Thread(Leer) { IsBackground = true }.Start();
        Esperar();
    }

    private void Leer()
    {
        var buffer = new char[4096];
        int n;
        while ((n = proceso.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
            lock (salida) salida.Append(buffer, 0, n);
    }

    // What the player printed for the command, without the prompt.
    public string Enviar(string comando)
    {
        proceso.StandardInput.WriteLine(comando);
        proceso.StandardInput.Flush();
        return Esperar();
    }

    public string Mirar() => Enviar("look");

    public bool Termino() => proceso.WaitForExit(10000);

    private string Esperar()
    {
        var reloj = Stopwatch.StartNew();
        while (reloj.Elapsed < TimeSpan.FromSeconds(60))
        {
            lock (salida)
            {
                string nuevo = salida.ToString(leido, salida.Length - leido);
                if (nuevo.EndsWith("> ") || proceso.HasExited && reloj.ElapsedMilliseconds > 500)
                {
                    leido = salida.Length;
                    return nuevo.EndsWith("> ") ? nuevo[..^2] : nuevo;
                }
            }
            Thread.Sleep(5);
        }
        throw new TimeoutException("the player did not answer");
    }

    // The text shown on an object in a look: NAME "text".
    public static string Texto(string pantalla, string objeto) =>
        Regex.Match(pantalla, "^ *" + Regex.Escape(objeto) + " \"([^\"]*)\"", RegexOptions.Multiline).Groups[1].Value;

    // The picture shown on "ImagenN" in a look.
    public static string Dibujo(string pantalla, int n) => Linea(pantalla, "Imagen" + n).Split(' ')[2];

    // The line of an object in a look.
    public static string Linea(string pantalla, string objeto, int n = 1) =>
        Regex.Matches(pantalla, "^ *" + Regex.Escape(objeto) + "( .*)?$", RegexOptions.Multiline).Skip(n - 1).First().Value.Trim();

    public string[] Ficheros(string carpeta) =>
        Directory.Exists(Path.Combine(Carpeta, carpeta)) ? Directory.GetFiles(Path.Combine(Carpeta, carpeta), "*", SearchOption.AllDirectories) : new string[0];

    public void Dispose()
    {
        if (!proceso.HasExited) proceso.Kill(true);
        proceso.Dispose();
        try { Directory.Delete(Carpeta, true); } catch (IOException) { }
    }
}

public static class Partida
{
    // Inicio, "Actividades", "ActividadN": one activity with the words drawn on Inicio.
    public static Jugador Actividad(int n)
    {
        var jugador = new Jugador("Inicio");
        jugador.Enviar("click Actividades");
        jugador.Enviar("click Actividad" + n);
        return jugador;
    }

    public static string Escena(string pantalla) => pantalla.Split('\n')[0];
}
