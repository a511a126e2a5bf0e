/*
 * Appends timestamped events to a JSON array in a file under ./Jugador/Eventos, through a lazily
 * created singleton that survives scene loads. An entry event (stage, production or comprehension)
 * opens a new file named by the current time plus the given dynamic name. Every event, entry
 * events included, is then read from that file, added to the list and written back. Until an entry
 * event has run, nombreFichero is empty and the path is ./Jugador/Eventos/.json.
 */
using System.Collections.Generic;

using System;
using System.IO;
using Newtonsoft.Json;

using UnityEngine;
public class Escritor : MonoBehaviour
{
    private string nombreFichero = "";
    private string filePath = "";
    private string fileGameLog = "";
    private bool generarGameLog = true;
    private string info = "";
    private Diccionario d = new Diccionario();

    private static Escritor instance;

    private bool infoAdicional;

    /// <summary>
    /// Created on first access on a new GameObject kept by DontDestroyOnLoad, so every scene shares
    /// one instance and one nombreFichero.
    /// </summary>
    public static Escritor Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("EscritorObject");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<Escritor>();
            }
            return instance;
        }
    }

    public void save(string dinamica, string ficheroDinamica)
    {
        // Compares description texts rather than keys, because callers pass the result of
        // getDiccionario.
        if (dinamica.Equals(d.getDiccionario("Entrada_Produccion")) || dinamica.Equals(d.getDiccionario("Entrada_Comprension")) || dinamica.Equals(d.getDiccionario("Entrada_Escenario")))
        {
            GenerarFichero(dinamica, ficheroDinamica);

        }
        
        GameData gameData = new GameData
        {
            fecha = System.DateTime.Now.ToString("dd-MM-yyyy"),
            evento = dinamica,
            hora = System.DateTime.Now.ToString("T")
        };

      
        // For example, entering with the dynamic name "Comprension" at 14:05:09 sends later events
        // to a file whose name ends in -14-05-09Comprension.json.
        filePath = "./Jugador/Eventos/" + nombreFichero + ".json";

        Debug.Log("Filepath:" + filePath);
        setFilePath(filePath);
               

        // Lee el contenido actual del archivo
        string jsonContent = File.ReadAllText(filePath);
        // A freshly created empty file deserializes to null, so ?? starts a new list. The whole
        // file is rewritten on every event.
        List<GameData> gameDatas = JsonConvert.DeserializeObject<List<GameData>>(jsonContent) ?? new List<GameData>();

        // Añade el nuevo objeto GameData a la lista
        gameDatas.Add(gameData);

        // Serializa y guarda la lista actualizada en el archivo
        jsonContent = JsonConvert.SerializeObject(gameDatas, Formatting.Indented);
        File.WriteAllText(filePath, jsonContent);
    }

    private void GenerarFichero(string dinamica, string ficheroDinamica) {
        string path = "./Jugador/Eventos/";

        // CreateDirectory does nothing if the folder exists. GetDirectoryName of the path with its
        // trailing slash gives the folder itself.
        if (!File.Exists(path)) { 
        
            Directory.CreateDirectory(Path.GetDirectoryName(path));

        }
        // Uses the 24-hour clock: 14:05:09 becomes 14-05-09. Two entry events in the same second
        // share the same file.
        string time = DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
        nombreFichero = time + ficheroDinamica;
        fileGameLog = nombreFichero;
        // Disposing the stream at once releases the handle before save reads and writes the file.
        // An existing file with the same name is kept as it is.
        FileStream fs = new FileStream("./Jugador/Eventos/" + nombreFichero + ".json", FileMode.OpenOrCreate);
        fs.Dispose();
        File.ReadAllText("./Jugador/Eventos/" + nombreFichero + ".json");
    }


    public string getFilePath()
    {
        return filePath;
    }

    private void setFilePath(string newFile)
    {
        filePath = newFile;
    }


    public void setGenerarGameLog(bool estado)
    {
        generarGameLog = estado;
    }

    public string getGameLog()
    {
        return nombreFichero;
    }



    public void setInfoAdicional(bool estado, string info)
    {
        infoAdicional = estado;
        this.info = info;
    }
}
