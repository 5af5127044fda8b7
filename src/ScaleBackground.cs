using UnityEngine;

/// <summary>
/// Stretches the sprite each frame to fill the RectTransform size captured at Start; later size
/// changes are not followed.
/// </summary>
public class ScaleBackground : MonoBehaviour
{
    Vector2 targetDimensions;
    SpriteRenderer sr;
    // Start is called before the first frame update
    void Start()
    {
        targetDimensions = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        sr = this.gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (sr.sprite != null) {
            Bounds bounds = sr.sprite.bounds;
            // A 960 by 540 target on a sprite with bounds of 9.6 by 5.4 gives a scale of 100 on
            // both axes.
            Vector2 scale = new Vector2(targetDimensions.x / bounds.size.x, targetDimensions.y / bounds.size.y);

            transform.localScale = new Vector3(scale.x, scale.y, 1);
        }
    }

}
