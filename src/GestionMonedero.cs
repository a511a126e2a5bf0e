using UnityEngine;

public class GestionMonedero : Actions                                                                    //Componente que sólo contendrá la interacción de la monedas y el monedero
{
    [SerializeField] private Interactable interactable;
    [SerializeField] private Monedero monedero;
    [SerializeField] private GameObject monedas;
    [SerializeField] private GameObject lupa;  
    private bool empiezaAudio = false;
    private Diccionario d = new Diccionario();
    /// <summary>
    /// Polls the purse each frame. The flag is cleared first so that one press is handled only
    /// once.
    /// </summary>
    private void Update()
    {
        
        if (monedero.getInteraccion())                                                                  //El script Monedero cambia este flag si ha sido pulsado
        {
            monedero.setInteraccion(false);
            Escritor.Instance.save(d.getDiccionario("Monedero_Pulsado"), "Game_Log");
            monedero.setEstado(false);
            monedas.SetActive(true);
            // The next action is released by the press, not by Act.
            interactable.setFlagSiguienteAccion(true);                                                  //Cambiamos el flag de interactable para que la siguiente acción pueda ejecutarse

        }
    }

    /// <summary>
    /// Act only enables the buttons, the magnifier and the purse. The sequence then waits in Update
    /// for the press.
    /// </summary>
    public override void Act()
    {
        interactable.setBotonesActivos(true);
        lupa.SetActive(true);
        print("Dentro Act");
        monedero.setEstado(true);
    }
}
