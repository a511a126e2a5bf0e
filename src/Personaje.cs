/*
 * Sets the PersonajeHablando and PersonajeCaminando animator flags. Each setter fetches the
 * Animator afresh and sets one bool, and the Animator's transitions decide what plays.
 */
using UnityEngine;

public class Personaje : MonoBehaviour
{
    private Animator animator;
    public void setHablarTrue()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("PersonajeHablando", true);
    }
    public void setHablarFalse()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("PersonajeHablando", false);
    }
    public void setCaminarTrue()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("PersonajeCaminando", true);
    }

    public void setCaminarFalse()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("PersonajeCaminando", false);
    }
}
