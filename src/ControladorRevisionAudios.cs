using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Lists the recordings of the current game as one button with a dropdown per subfolder and plays
/// the chosen WAV.
/// </summary>
public class ControladorRevisionAudios : MonoBehaviour
{
    [SerializeField]
    private string audioFolderPathBase = "./Jugador/Grabaciones/"; // Ruta base de la carpeta de grabaciones
    private string audioFolderPath; // Ruta de la carpeta de grabaciones de la partida
    private string[] nombresDeCarpetas;
    public GameObject botonPrefab; // Prefabricado del botón
    public Transform contenedorDeBotones; // Contenedor donde se instanciarán los botones
    private Dictionary<string, string> dropdownData = new Dictionary<string, string>(); // Diccionario para mapear opciones con rutas
    public AudioSource audioSource;

    void Start()
    {
        // Each game keeps its recordings under a folder named after idPartida.
        audioFolderPath = audioFolderPathBase + StringListManager.Instance.idPartida + "/"; // Ruta de la carpeta de grabaciones de la partida
        GenerateButtons();
    }

    void GenerateButtons()
    {
        if (!Directory.Exists(audioFolderPath))
        {
            Debug.LogWarning("La carpeta raíz no existe: " + audioFolderPath);
            return;
        }

        string[] directorios = Directory.GetDirectories(audioFolderPath);


        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();

        foreach (string directorio in directorios)
        {
            // Crear un botón para cada carpeta
            GameObject botonObj = Instantiate(botonPrefab, contenedorDeBotones);
            string folderName = Path.GetFileName(directorio);
            botonObj.GetComponentInChildren<TextMeshProUGUI>().text = folderName; // Asignar el nombre de la carpeta al botón

            GenerateDropdownOptions(botonObj, directorio, folderName);


        }
    }

    void GenerateDropdownOptions(GameObject dropdown, string folderPath, string folderName)
    {
        int contador = 0;
        if (!Directory.Exists(folderPath))
        {
            Debug.LogWarning("La carpeta de audio no existe: " + folderPath);
            return;
        }

        // Obtener todos los archivos .wav en la ruta folderPath
        string[] audioFiles = Directory.GetFiles(folderPath, "*.wav");

        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();

        foreach (string audioFile in audioFiles)
        {
            // Labels are folder name plus a running count, so they stay unique only within this
            // controller's dictionary; a repeated label makes Add throw.
            string option = folderName + " " + contador;
            contador++;
            TMP_Dropdown.OptionData optionData = new TMP_Dropdown.OptionData(option);
            options.Add(optionData);
            dropdownData.Add(option, Path.GetFileNameWithoutExtension(audioFile));
        }

        dropdown.GetComponentInChildren<TMP_Dropdown>().options = options;
        // The prefab must have a child named Boton carrying a Button.
        dropdown.transform.Find("Boton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            PlaySelectedAudio(dropdown.GetComponentInChildren<TMP_Dropdown>(), folderPath);
        });
    }



    public void PlaySelectedAudio(TMP_Dropdown dropdown, string folderPath)
    {
        int selectedIndex = dropdown.value;
        // Una carpeta sin grabaciones no tiene opciones
        if (dropdown.options.Count == 0) return;
        string selectedOption = dropdown.options[selectedIndex].text;

        // Looks up by the visible text, so options must keep the exact labels built above.
        if (dropdownData.TryGetValue(selectedOption, out string fileName))
        {
            // Construir la ruta completa al archivo .wav seleccionado
            string filePath = Path.Combine(folderPath, fileName + ".wav");

            PlayAudio(filePath); // Reproducir el archivo
        }
    }

    void PlayAudio(string filePath)
    {
        AudioClip audioClip = LoadWavFile(filePath);

        // El clip anterior se creó aquí y ya no se usa
        if (audioSource.clip != null) Destroy(audioSource.clip);
        audioSource.clip = audioClip;
        audioSource.Play();
    }

    AudioClip LoadWavFile(string filePath)
    {
        byte[] fileData = File.ReadAllBytes(filePath);

        // 44 bytes is the length of a canonical WAV header; shorter data has no samples to read.
        if (fileData.Length < 44)
        {
            Debug.LogError("El archivo WAV es demasiado corto.");
            return null;
        }

        // Offsets 22 and 24 are the channel count and sample rate in a canonical header with no
        // extra chunks.
        int sampleRate = System.BitConverter.ToInt32(fileData, 24);
        int channels = System.BitConverter.ToInt16(fileData, 22);

        // Assumes 16-bit samples: two bytes each, with any odd trailing byte dropped.
        float[] samples = new float[(fileData.Length - 44) / 2];

        for (int i = 0; i < samples.Length; i++)
        {
            short sample = System.BitConverter.ToInt16(fileData, i * 2 + 44);
            // Dividing by 32768 maps the 16-bit range to about -1..1 as AudioClip expects.
            samples[i] = sample / 32768.0f;
        }

        // samples.Length counts interleaved values; the clip takes frames per channel.
        AudioClip audioClip = AudioClip.Create("AudioClip", samples.Length / channels, channels, sampleRate, false);
        audioClip.SetData(samples, 0);

        return audioClip;
    }

    public void Volver()
    {
        SceneManager.LoadScene("Inicio");
    }
}
