/*
 * Clicking sets a flag that other code polls with getInteraccion and clears with setInteraccion;
 * setEstado switches the monederoResaltado animation.
 */
using UnityEngine;

public class Monedero : MonoBehaviour
{
    private Animator animator;
    private bool interaccion;
    public bool getInteraccion()
    {
        return interaccion;
    }
    public void setInteraccion(bool estado)
    {
        this.interaccion = estado;
    }
    void OnMouseDown()
    {
        this.interaccion = true;
    }
    public void setEstado(bool estado)
    {
        animator = GetComponent<Animator>();
        animator.SetBool("monederoResaltado",estado);
    }
}
