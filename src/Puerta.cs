/*
 * A click resets the cursor to the default and starts the linked Fondo's scene exit.
 */
using UnityEngine;

public class Puerta : MonoBehaviour
{
    [SerializeField]
    private Fondo fondo;
    private void OnMouseDown()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
        fondo.Cambiar();
    }
}
