/*
 * Sets a named bool parameter on the object's own Animator, fetching the Animator on every call.
 */
using UnityEngine;

public class Animaciones : MonoBehaviour
{
    private Animator animator;

    public void setEstado(string texto, bool estado)
    {
        animator = GetComponent<Animator>();
        animator.SetBool(texto, estado);
    }

    private void OnMouseDown()
    {
        animator = GetComponent<Animator>();
    }
}
