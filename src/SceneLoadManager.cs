using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays a transition animation, then loads the scene named in siguienteEscena.
/// </summary>
public class SceneLoadManager : MonoBehaviour
{
    private Escritor e = new Escritor();
    //El objeto Animator que hace la transición
    private Animator animator;
    //El tiempo que dura la transición 
    [SerializeField]
    private float tiempoTransicion;
    //El nombre de la siguiente escena
    [SerializeField]
    private String siguienteEscena;

    /// <summary>
    /// animator is only found here, so LoadNextScene must not run before Start.
    /// </summary>
    void Start()
    {
        //Cogemos la instancia del objeto Animator
        animator=GetComponentInChildren<Animator>();
    }
    
    public void Cambiar()
    {
        LoadNextScene();
    }

    public void LoadNextScene()
    {
        //Lanzamos la transición
        StartCoroutine(SceneLoad(siguienteEscena));
    }

    public IEnumerator SceneLoad(String siguienteEscena)
    {

        //Activamos la transición
        animator.SetTrigger("StartTransition");

        //Esperamos a que termine para cambiar de escena
        yield return new WaitForSeconds(tiempoTransicion);

        // Loading by name needs the scene in the build settings.
        SceneManager.LoadScene(siguienteEscena);
    }
}
