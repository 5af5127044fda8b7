/*
 * Shows a coordinate readout while the pointer hovers this rectangle. Each frame it updates with
 * the pointer's local position snapped to multiples of ten.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoordinateBitsControl : MonoBehaviour
{
    public GameObject coordinateGO;

    public Text coordinateText;

    private RectTransform myRT;

    public void hoveredOver() 
    {
        coordinateGO.SetActive(true);
    }

    public void hoveredOut()
    {
        coordinateGO.SetActive(false);
    }

    void Start()
    {
        coordinateGO.SetActive(false);
        myRT = gameObject.GetComponent<RectTransform>();

        return;
    }
    
    void Update()
    {
        // Nothing is computed while the readout is hidden.
        if(!coordinateGO.activeSelf)
        {
            return;
        }

        Vector2 localpoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myRT, Input.mousePosition, GetComponentInParent<Canvas>().worldCamera, out localpoint);
        Vector2 normalized = Rect.PointToNormalized(myRT.rect, localpoint);
        // Rounds to the nearest ten: a local point of (123.4, -47) gives x = 120 and y = -50,
        // since RoundToInt(-4.7) is -5.
        int myX = Mathf.RoundToInt((localpoint.x / 10))*10;
        int myY = Mathf.RoundToInt((localpoint.y / 10))*10;

        coordinateText.text = "(x = " + myX + ", y = " + myY + ")";

        return;
    }
}
