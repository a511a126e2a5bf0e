/*
 * Hides a canvas at start and, if the object has a Button, shows or hides it on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class pruebasVentana : MonoBehaviour
{
    public Canvas canvas;

    void Start()
    {
        canvas.enabled = false;
        Button boton =  GetComponent<Button>();
        if (boton != null)
        {
            boton.onClick.AddListener(ActivarCanvas);
        }
    }

    void ActivarCanvas() {
        if (canvas.enabled)
        {
            canvas.enabled = false;

        }
        else
        {
            canvas.enabled = true;
        }
       
    }

}
