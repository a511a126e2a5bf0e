/*
 * Loads another scene after a pause: Act, which overrides the Actions base, starts a coroutine
 * that waits tiempoTransicion seconds and then loads the scene named in siguienteEscena.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Final : Actions
{
    [SerializeField]
    private Interactable interactable;
    [SerializeField]
    private float tiempoTransicion;
    [SerializeField]
    private string siguienteEscena;
    private Escritor e = new Escritor();
    public override void Act()
    {
        LoadNextScene();
    }
    public void LoadNextScene()
    {
        StartCoroutine(SceneLoad(siguienteEscena));
    }
    public IEnumerator SceneLoad(string siguienteEscena)
    {
        // WaitForSeconds counts scaled time, so this wait does not advance while Time.timeScale is
        // 0, as Pausa sets it.
        yield return new WaitForSeconds(tiempoTransicion);
        SceneManager.LoadScene(siguienteEscena);
    }
}
