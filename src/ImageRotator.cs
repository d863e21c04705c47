/*
 * Spins the attached Image about its z axis each frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageRotator : MonoBehaviour
{
    
    private Image image;
    [SerializeField] private float speed = 1f;

    private void Start()
    {
        image = GetComponent<Image>();
    }

    private void Update()
    {
        // Scaling by deltaTime makes speed degrees per second, so 90 gives a quarter turn each
        // second.
        image.rectTransform.Rotate(Vector3.forward, speed * Time.deltaTime);
    }
    
}
