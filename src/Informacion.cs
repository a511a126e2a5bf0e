using System.Collections.Generic;

using System;
using System.IO;
using Newtonsoft.Json;

using UnityEngine;
/// <summary>
/// Singleton created on demand that writes minigame results as JSON under ./Jugador/Minijuegos/.
/// </summary>
public class Informacion : MonoBehaviour
{
    private string nombreFichero = "";
    private string filePath = "";
    private string fileGameLog = "";
    private bool generarGameLog = true;
    private string info = "";
    private Diccionario d = new Diccionario();

    private static Informacion instance;

    private bool infoAdicional;

    public static Informacion Instance
    {
        get
        {
            // Created on first access and marked DontDestroyOnLoad, so the same instance and its
            // state survive scene loads.
            if (instance == null)
            {
                GameObject obj = new GameObject("InformacionObject");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<Informacion>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every call starts a new file named by the current time, so each file holds this single
    /// entry. Two calls in the same second share a name, and the second adds to the first.
    /// </summary>
    public void Save(string fonema, string aciertos)
    {
        GenerarFichero(fonema);

        GameData gameData = new GameData
        {
            fecha = System.DateTime.Now.ToString("dd-MM-yyyy"),
            evento = aciertos,
            hora = System.DateTime.Now.ToString("T")
        };


        filePath = "./Jugador/Minijuegos/" + nombreFichero + ".json";

        Debug.Log("Filepath:" + filePath);
        setFilePath(filePath);


        // Lee el contenido actual del archivo
        string jsonContent = File.ReadAllText(filePath);
        // An empty file deserializes to null, hence the fallback to a new list.
        List<GameData> gameDatas = JsonConvert.DeserializeObject<List<GameData>>(jsonContent) ?? new List<GameData>();

        // Añade el nuevo objeto GameData a la lista
        gameDatas.Add(gameData);

        // Serializa y guarda la lista actualizada en el archivo
        jsonContent = JsonConvert.SerializeObject(gameDatas, Formatting.Indented);
        File.WriteAllText(filePath, jsonContent);
    }

    private void GenerarFichero(string ficheroDinamica) {
        string path = "./Jugador/Minijuegos/";

        // File.Exists is false for a folder, so CreateDirectory runs each time. It does nothing
        // when the folder already exists.
        if (!File.Exists(path)) { 
        
            Directory.CreateDirectory(Path.GetDirectoryName(path));

        }
        // HH is the 24-hour hour, so a time of 14:05:09 appears as 14-05-09 in the name.
        string time = DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");
        nombreFichero = time + ficheroDinamica;
        fileGameLog = nombreFichero;
        // FileMode.OpenOrCreate makes an empty file, or keeps one with the same name.
        FileStream fs = new FileStream("./Jugador/Minijuegos/" + nombreFichero + ".json", FileMode.OpenOrCreate);
        fs.Dispose();
        File.ReadAllText("./Jugador/Minijuegos/" + nombreFichero + ".json");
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

    /// <summary>
    /// Returns the base name only, without folder or ".json".
    /// </summary>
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
