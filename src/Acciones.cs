/*
 * Declares an abstract MonoBehaviour whose subclasses supply Act, and two serializable log records
 * that stamp the current date and time when built. GameDataAdicional adds one extra text field.
 */
using UnityEngine;

public abstract class Actions : MonoBehaviour
{
    public abstract void Act();
}



[System.Serializable]
public partial class GameData
{
    public string fecha;
    public string evento;
    public string hora;

    //Constructor
    public GameData()
    {
        fecha = System.DateTime.Now.ToString("dd-MM-yyyy");
        evento = "EVENTO";
        // The "T" pattern is the current culture's long time pattern, so this text depends on the
        // machine's culture.
        hora = System.DateTime.Now.ToString("T");
    }
}


[System.Serializable]
public class GameDataAdicional
{
    public string fecha;
    public string evento;
    public string hora;
    public string infoAdicional;

    //Constructor
    public GameDataAdicional()
    {
        fecha = System.DateTime.Now.ToString("dd-MM-yyyy");
        evento = "EVENTO";
        hora = System.DateTime.Now.ToString("T");
        infoAdicional = "";
    }
}
