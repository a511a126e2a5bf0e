/*
 * A click logs the exit to the game log and quits the application, which has no effect inside the
 * Unity editor; setEstado switches a named animator bool.
 */
using UnityEngine;

public class Salir : MonoBehaviour
{
    private Animator animator;
    private Diccionario d = new Diccionario();
    void OnMouseDown()
    {
        Debug.Log("Salida provisional del juego");
        Escritor.Instance.save(d.getDiccionario("Salida"), "Game_Log");
        Application.Quit();
    }
    public void setEstado(string texto, bool estado)
    {
        animator = GetComponent<Animator>();
        animator.SetBool(texto, estado);
    }
}
