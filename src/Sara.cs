/*
 * Sets the HablandoSara animator flag on or off, fetching the Animator on each call.
 */
using UnityEngine;

public class Sara : MonoBehaviour
{
    private Animator animator;
    public void setHablarTrue()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("HablandoSara", true);
    }
    public void setHablarFalse()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("HablandoSara", false);
    }
}
