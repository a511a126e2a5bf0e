/*
 * Runs the actions array in order, one at a time: Update starts action i only while
 * siguienteAccion is true, clearing the flag before Act, and the running action sets it back
 * through setFlagSiguienteAccion when done.
 */
using UnityEngine;

public class Interactable:MonoBehaviour

{
    [SerializeField] private Actions[] actions;
    [SerializeField] private FondoInterior fondoInterior;
    private bool siguienteAccion = true;
    private int i = 0;
    private bool botonesActivos = false;
    
    public bool getBotonesActivos()
    {
        return botonesActivos;
    }
    
    public void setBotonesActivos(bool estado)
    {
        if (estado)
        {
            fondoInterior.ElementosActivos();
        }
        botonesActivos = estado;
    }

    public void setFlagSiguienteAccion(bool estado)
    {
        siguienteAccion = estado;
    }

    void Update()
    {
        while (i < actions.Length && siguienteAccion)
        {
            Debug.Log("WHILE, i=" + i);
            if (i >= 0)
            {
                Debug.Log("INTERACTABLE");
            }

            print("Interaccion: " + i);
            // Cleared before Act, so an Act that sets it true at once chains the next action in
            // the same frame.
            siguienteAccion = false;
            actions[i].Act();
            i++;
        }
    }
}
