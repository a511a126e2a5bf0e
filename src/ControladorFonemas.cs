using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class ControladorFonemas : MonoBehaviour
{
    private string[] nombresDeCarpetas;
    public GameObject botonPrefab;
    public Transform contenedorDeBotones;

    [SerializeField]
    private string carpetaPrincipal = "Fonemas/";
    public string prefixesFile = "prefijos";
    public string resourcesFolder = ""; // Ruta dentro de Resources

    private void Start()
    {
        // Leer el archivo JSON con los prefijos
        TextAsset jsonFile = Resources.Load<TextAsset>(resourcesFolder + prefixesFile);
        // With no prefix file no buttons are created and only an error is logged.
        if (jsonFile != null)
        {
            PrefixesData prefixesData = JsonUtility.FromJson<PrefixesData>(jsonFile.text);
            // An empty prefix list leaves the container empty without a message.
            if (prefixesData != null && prefixesData.prefixes.Count > 0)
            {
                foreach (string prefix in prefixesData.prefixes)
                {
                    // Crear un botón por cada prefijo
                    GameObject button = Instantiate(botonPrefab, contenedorDeBotones);
                    Button buttonComponent = button.GetComponent<Button>();
                    TextMeshProUGUI buttonText = button.GetComponentInChildren<TextMeshProUGUI>();
                    buttonText.text = prefix;

                    // Comprobar si hay recursos con el prefijo
                    bool existe = HasResourcesWithPrefix(prefix);

                    // Desactivar el botón si no hay recursos con ese prefijo
                    if (existe == false)
                    {
                        buttonComponent.interactable = false;
                        Image buttonImage = buttonComponent.GetComponent<Image>();
                        // Greyed out so the child sees the sound is unavailable, not just
                        // unresponsive.
                        buttonImage.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Archivo JSON no encontrado: " + prefixesFile);
        }
    }
    
    // Método para comprobar si hay recursos dentro de la carpeta de imágenes del prefijo
    bool HasResourcesWithPrefix(string prefix)
    {
        // Cargar todos los objetos dentro de la carpeta de imágenes del prefijo
        Object[] resources = Resources.LoadAll(resourcesFolder + "Fonemas/" + prefix + "/Imagenes/", typeof(Object));
        bool existe = false;
        if (resources.Length != 0)
        {
            existe = true;
        }

        return existe;
    }
}
