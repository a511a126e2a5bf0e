/*
 * Sets up an interior scene: it logs the scene entry, spawns the inventory prefab and keeps that
 * prefab's Pausa and Salir children, so that other code can switch the highlight animation of both
 * buttons on or off together.
 */
using UnityEngine;
public class FondoInterior : MonoBehaviour
{
    [SerializeField]
    private GameObject inventario_prefab;
    private GameObject inventario;
    private Diccionario d = new Diccionario();

    private Transform pausa;
    private Transform salir;
    private void Start()
    {
        Escritor.Instance.save(d.getDiccionario("Entrada_Escenario"), "Game_Log");

        //Instancia los elementos del inventario
        inventario = Instantiate(inventario_prefab);

        Inicializar(inventario);

    }

    private void Inicializar(GameObject inventario)
    {
        Transform c = inventario.transform;
        pausa = c.Find("Pausa");
        salir = c.Find("Salir");
    }

    /// <summary>
    /// This also re-enables pausing; ElementosInactivos clears the animator flags but leaves
    /// pausing as it was.
    /// </summary>
    public void ElementosActivos()
    {
        pausa.GetComponent<Pausa>().setEstado("Activa", true);
        pausa.GetComponent<Pausa>().setPausaActiva(true);
        salir.GetComponent<Salir>().setEstado("Activo", true);
    }

    public void ElementosInactivos()
    {
        pausa.GetComponent<Pausa>().setEstado("Activa", false);
        salir.GetComponent<Salir>().setEstado("Activo", false);
    }
}
