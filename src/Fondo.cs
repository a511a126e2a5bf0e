/*
 * Sets up a stage scene and drives its exit. On Start it logs the scene entry and looks up the
 * character, door and scene loader in the scene, which replaces any values set in the Inspector.
 * It then spawns the inventory prefab and hands the background music to that prefab's Pausa child,
 * enabling pausing. Cambiar, which Puerta calls on a click, stops the music, starts the walking
 * and background-moving animations and hides the second door. After tiempoEspera seconds it asks
 * the scene loader to change scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Fondo : MonoBehaviour
{
    private Animator animator;
    [SerializeField]
    private Personaje personaje;
    [SerializeField]
    private Puerta puerta;
    [SerializeField]
    private GameObject puerta2;
    [SerializeField]
    private SceneLoadManager sceneLoad;
    [SerializeField]
    private AudioSource sonidoFondo;
    [SerializeField]
    private GameObject inventario_prefab;
    [SerializeField]
    private bool escenaInicial;
    private GameObject inventario;
    [SerializeField]
    private float tiempoEspera = .1f;
    Diccionario d = new Diccionario();

    // Start is called before the first frame update
    void Start()
    {
        Escritor.Instance.save(d.getDiccionario("Entrada_Escenario"), "Game_Log");

        personaje = GameObject.FindObjectOfType<Personaje>();
        puerta = GameObject.FindObjectOfType<Puerta>();
        sceneLoad = GameObject.FindObjectOfType<SceneLoadManager>();

        inventario = Instantiate(inventario_prefab);

        // The inventory prefab must have a direct child named Pausa that carries a Pausa
        // component.
        Transform pausaTransform = inventario.transform.Find("Pausa");
        Pausa pausa = pausaTransform.GetComponent<Pausa>();
        pausa.setAudio(sonidoFondo);
        pausa.setPausaActiva(true);
    }

    //Coroutina para la escena del fondo
    public void Cambiar()
    {
        sonidoFondo.Stop();
        personaje.setCaminarTrue();
        setMovimientoTrue();
        puerta2.SetActive(false);
        StartCoroutine(Espera());
    }

    public IEnumerator Espera()
    {
        yield return new WaitForSeconds(tiempoEspera);
        sceneLoad.Cambiar();
    }

    //Animaciones
    public void setMovimientoTrue()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("FondoMove", true);
    }

    public void setMovimientoFalse()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("FondoMove", false);
    }
}
