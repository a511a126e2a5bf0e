/*
 * Switches the mouse cursor to a custom texture while the pointer is over this object's collider,
 * unless setActivo(false) has disabled it. The default cursor comes back when the pointer leaves.
 */
using UnityEngine;
public class ManoCursor : MonoBehaviour
{
    public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.ForceSoftware;
    public Vector2 hotSpot = Vector2.zero;
    private bool activo = true;
    public void setActivo(bool activo)
    {
        this.activo = activo;
    }

    void OnMouseEnter()
    {
        if (activo) {
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }
    }
    private bool enInterrupcion()
    {
        DinamicaProduccion dp = new DinamicaProduccion();
        return dp.enIntervencion();
    }

    void OnMouseExit()
    {
        // The reset runs even when the object is inactive, so leaving the object never keeps the
        // custom cursor on screen.
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
