/*
 * Once at start, forces landscape orientation and scales the object's x scale and x position by
 * the screen's width-to-height ratio relative to an 800 by 480 reference.
 */
using UnityEngine;

public class Multires : MonoBehaviour {
    // отображаемая ширина и высота изображения
    float screenx;
    float screeny;
    SpriteRenderer rendr;
    // создание масштабируемого объекта
    void Start()
    {
        screenx = 800;
        screeny = 480;
        float screenwidth = Screen.width;
        float screenheght = Screen.height;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        rendr = GetComponent<SpriteRenderer>();
        Vector3 spritposition = Camera.main.WorldToScreenPoint(rendr.transform.localScale);
        float xx = gameObject.transform.localScale.x;
        float yy = gameObject.transform.localScale.y;
       
 
        // The factor is (480/800)·(width/height). On a 1920×1080 screen that is 0.6 × 1.778 ≈
        // 1.067, so the x scale grows about 7%; an 800×480 screen gives exactly 1.
        float x = xx * screeny / screenx * screenwidth / screenheght;       // масштабирование спрайта по оси х
        float y = yy * screenx / screeny * screenwidth / screenheght;
      

        transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
        float xx1 = transform.localPosition.x * screeny / screenx * screenwidth / screenheght;

        transform.localPosition = new Vector3(xx1,
            transform.localPosition.y,
        transform.localPosition.z);
    }

}
