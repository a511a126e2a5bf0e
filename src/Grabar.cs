/*
 * Sets or clears the MicroPulsado animator flag that shows the record button as pressed, and
 * fetches the Animator again on each call.
 */
using UnityEngine;

public class Grabar : MonoBehaviour
{
    private Animator animator;
    public void setGrabarTrue()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("MicroPulsado", true);
    }
    public void setGrabarFalse()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("MicroPulsado", false);
    }
}
