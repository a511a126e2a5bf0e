/*
 * Only checks at start that its object has a Button, and logs a warning if it does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrabadorMicrofono : MonoBehaviour
{
    void Start()
    {
        Button boton = GetComponent<Button>();

        if (boton == null)
        {
            Debug.LogWarning("No se encontró un componente Button en el botón.");
        }
    }



}
