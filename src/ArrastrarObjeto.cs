using System;
using UnityEngine;

/// <summary>
/// Drag-and-drop of a sprite into one of two containers. The result is stored in contenedor and
/// reported through ComprobarColocacion.
/// </summary>
public class ArrastrarObjeto : MonoBehaviour
{
    public Vector3 originalPosition;
    private bool isDragging;
    private Vector3 offset;
    
    public Collider2D contiene;
    public Collider2D noContiene;

    private bool estado = true;

    public event Action CambioLayer; //Evento para informar del cambio de layer
    public int touchedImageLayer;

    private int layer;

    public event Action ComprobarColocacion; //Evento para informar de la colocación

    private int contenedor;

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Records the home position and sorting order. Call it again after moving the object, so that
    /// a failed drop returns to the new spot.
    /// </summary>
    public void Initialize()
    {
        originalPosition = transform.position;
        layer = GetComponent<SpriteRenderer>().sortingOrder;
    }

    void Update()
    {
        if (isDragging && estado)
        {
            Vector3 mousePosition =
                Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset; //Posición del ratón w
            transform.position =
                new Vector3(mousePosition.x, mousePosition.y, originalPosition.z); //No afecte a la z
        }
    }

    public void OnMouseDown()
    {
        // With estado false, the object cannot be grabbed or dropped.
        if (estado)
        {
            isDragging = true;
            offset = transform.position -
                     Camera.main.ScreenToWorldPoint(Input.mousePosition); //Posición del objeto ratón
            gameObject.tag = "GrabbedObject"; //Tag para saber siempre cual es el objeto seleccionado
            CambioLayer?.Invoke(); //Avisamgos que cambiamos de layer
        }
    }

    public void OnMouseUp()
    {
        if (estado)
        {
            isDragging = false;
            gameObject.tag = "DroppedObject"; //Cambiamos el tag para saber que está quitado

            //Comprobamos que parte del objeto se deja soltado en el contenedor para que se encaje bien.
            Bounds contieneBounds = contiene.bounds;

            if (contieneBounds.Contains(new Vector3(GetComponent<Collider2D>().bounds.min.x, GetComponent<Collider2D>().bounds.min.y, 0)))
            {
                if (contieneBounds.Contains(new Vector3(GetComponent<Collider2D>().bounds.max.x, GetComponent<Collider2D>().bounds.max.y, 0)))
                {
                    // 1 is contiene and 2 is noContiene. contiene is tested first, so a box inside
                    // both counts as 1.
                    contenedor = 1;
                    ComprobarColocacion?.Invoke();
                    return;
                }
            }

            Bounds noContieneBounds = noContiene.bounds;
            if (noContieneBounds.Contains(new Vector3(GetComponent<Collider2D>().bounds.min.x, GetComponent<Collider2D>().bounds.min.y, 0)))
            {
                if (noContieneBounds.Contains(new Vector3(GetComponent<Collider2D>().bounds.max.x, GetComponent<Collider2D>().bounds.max.y, 0)))
                {
                    contenedor = 2;
                    ComprobarColocacion?.Invoke(); 
                    
                    return;
                }
            }

            // A failed drop leaves contenedor at its previous value.
            transform.position = originalPosition; //Si no se deja en el contedor, vuelve a la posición inicial
        }
    }

    public void SetInOriginalPosition()
    {
        transform.position = originalPosition;
    }

    public void SetEstado(bool estado)
    {
        this.estado = estado;
    }

    public bool GetEstado()
    {
        return estado;
    }

    public void SetLayer(int layer)
    {
        this.layer = layer;
        GetComponent<SpriteRenderer>().sortingOrder = layer;
    }

    public int GetLayer()
    {
        return layer;
    }

    public void SetContenedor(int contenedor)
    {
        this.contenedor = contenedor;
    }

    public int GetContenedor()
    {
        return contenedor;
    }

}
