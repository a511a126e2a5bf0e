using System.Collections;
using UnityEngine;

public class GestionLupa : Actions
{
    [SerializeField] private Interactable interactable;
    [SerializeField] private Animaciones lupa;
    private bool empiezaAudio = false;

    /// <summary>
    /// Starts the magnifier animation, then settles it once the move is done.
    /// </summary>
    public override void Act()
    {
        lupa.setEstado("LupaMovimiento", true); //ponemos la lupa en movimiento

        // 0.6 s must match the length of the move animation.
        StartCoroutine(Espera(0.6f)); //esperamos a la animación que mueve la lupa al sitio final
    }

    IEnumerator Espera(float tiempo)
    {
        yield return new WaitForSeconds(tiempo);
        lupa.setEstado("LupaFinal", true);
        interactable.setFlagSiguienteAccion(true);
    }
}
