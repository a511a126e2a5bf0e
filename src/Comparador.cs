/*
 * Compares a UI Text's string with the asset name of a RawImage's texture and logs an exact match,
 * containment or neither.
 */
using UnityEngine;
using UnityEngine.UI;

public class Comparador : MonoBehaviour
{
    public Text textComponent; // referencia al componente de texto
    public RawImage rawImageComponent; // referencia al componente RawImage

    public void comparacion()
    {
        string texto = textComponent.text;
        string nombreImagen = rawImageComponent.texture.name;

        // Equals is tested first because an exact match would also satisfy Contains.
        if (texto.Equals(nombreImagen))
        {
            Debug.Log("¡Coinciden!");
        }
        else if (texto.Contains(nombreImagen))
        {
            Debug.Log("El nombre de la imagen está contenido en el texto.");
        }
        else
        {
            Debug.Log("No coinciden." + texto + ", " + nombreImagen);
        }
    }
}
