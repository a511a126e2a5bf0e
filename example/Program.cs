// The console player: does the Unity player's part. It starts at Titulo (or the scene given),
// reads one command a line, runs it and at least one frame, and prints "> " when ready.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Escenas.Registrar();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Titulo");
        Avanzar(1);
        while (!Host.QuitRequested)
        {
            Host.Flush();
            Console.Write("> ");
            Console.Out.Flush();
            string linea = Console.ReadLine();
            if (linea == null || linea.Trim() == "quit") break;
            Ejecutar(linea.Trim());
        }
        Host.Flush();
    }

    // Runs frames; a frame that loads a scene is followed by one more, so the scene starts.
    static void Avanzar(int frames)
    {
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
            if (Host.Step() && !Host.QuitRequested) Host.Step();
    }

    static void Ejecutar(string linea)
    {
        string[] partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (partes.Length == 0) return;
        string resto = linea.Substring(partes[0].Length).Trim();
        switch (partes[0])
        {
            case "click":
                GameObject pulsado = Buscar(partes[1], partes.Length > 2 ? int.Parse(partes[2]) : 1);
                if (pulsado == null) return;
                Host.Press(pulsado);
                Avanzar(1);
                Host.Release();
                Avanzar(1);
                break;
            case "drag":
                GameObject arrastrado = Buscar(partes[1], 1), destino = Buscar(partes[2], 1);
                if (arrastrado == null || destino == null) return;
                Host.Press(arrastrado);
                Avanzar(1);
                Host.MoveMouse(destino.transform.position);
                Avanzar(1);
                Host.Release();
                Avanzar(1);
                break;
            case "key":
                Host.Key(resto);
                Avanzar(1);
                break;
            case "say":
                Host.Say(resto);
                Avanzar(1);
                break;
            case "wait":
                Avanzar(Math.Max(1, (int)Math.Round(double.Parse(resto, CultureInfo.InvariantCulture) / Time.FrameSeconds)));
                break;
            case "pick":
                TMP_Dropdown lista = Buscar(partes[1], partes.Length > 3 ? int.Parse(partes[3]) : 1)?.GetComponentInChildren<TMP_Dropdown>();
                if (lista != null) lista.value = int.Parse(partes[2]);
                Avanzar(1);
                break;
            case "send":
                Buscar(partes[1], 1)?.SendMessage(partes[2]);
                Avanzar(1);
                break;
            case "load":
                SceneManager.LoadScene(resto);
                Avanzar(1);
                break;
            case "look":
                Host.Flush();
                Console.WriteLine(Host.Look());
                Avanzar(1);
                break;
            default:
                Console.WriteLine("unknown command: " + partes[0]);
                break;
        }
    }

    static GameObject Buscar(string nombre, int n)
    {
        GameObject go = Host.Find(nombre, n);
        if (go == null) Console.WriteLine("no active object " + nombre + (n > 1 ? " " + n : ""));
        return go;
    }
}
