using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title screen: makes the sprite pulse and loads firstSceneName when it is clicked.
/// </summary>
public class TitleScript : MonoBehaviour
{
    public SpriteRenderer titleSprite; // Sprite del título
    public float scaleSpeed = 1f;      // Velocidad de escalado
    public float minScale = 0.8f;      // Escala mínima
    public float maxScale = 1.2f;      // Escala máxima
    public string firstSceneName = "Inicio"; // Nombre de la primera escena de la actividad

    private bool isIncreasing = true;  // Dirección del escalado

    void Start()
    {
        if (titleSprite == null)
        {
            // Si no se ha asignado manualmente, intenta obtenerlo del mismo GameObject
            titleSprite = GetComponent<SpriteRenderer>();
        }
    }

    void Update()
    {
        // Lógica de animación de escalado
        Vector3 currentScale = titleSprite.transform.localScale;

        if (isIncreasing)
        {
            // The step depends on frame time, so the pulse speed does not depend on frame rate.
            // The scale is clamped to the limits before the direction flips.
            currentScale += Vector3.one * scaleSpeed * Time.deltaTime;
            if (currentScale.x >= maxScale)
            {
                currentScale = new Vector3(maxScale, maxScale, maxScale);
                isIncreasing = false;
            }
        }
        else
        {
            currentScale -= Vector3.one * scaleSpeed * Time.deltaTime;
            if (currentScale.x <= minScale)
            {
                currentScale = new Vector3(minScale, minScale, minScale);
                isIncreasing = true;
            }
        }

        titleSprite.transform.localScale = currentScale;

        // Comprobar si se hizo clic en el sprite
        if (Input.GetMouseButtonDown(0))
        {
            // Needs a camera tagged MainCamera. For 2D picking, z is then replaced with the
            // sprite's depth so Bounds.Contains only tests x and y.
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 spritePosition = titleSprite.transform.position;
            Bounds spriteBounds = titleSprite.bounds;

            // Verificar si el clic fue dentro de los límites del sprite
            if (spriteBounds.Contains(new Vector3(mousePosition.x, mousePosition.y, spritePosition.z)))
            {
                // Cargar la siguiente escena
                SceneManager.LoadScene(firstSceneName);
            }
        }
    }
}
