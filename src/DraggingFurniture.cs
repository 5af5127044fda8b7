/*
 * Makes a furniture object follow the mouse while it is dragged and settles it when a button is
 * released. setActiveWithGO parents the object under this follower and shows it. Update tracks the
 * pointer until either mouse button is released, and dropIt then either places the object in the
 * world or destroys it.
 */
using UnityEngine;

public class DraggingFurniture : MonoBehaviour
{
    public BookNavigation bookNavigation;
    public RectTransform baseWorldParent;
    public RectTransform childRT;

    public RectTransform myRT;

    public void setActiveWithGO(GameObject theGO)
    {
        childRT = theGO.GetComponent<RectTransform>();
        childRT.SetParent(myRT);
        childRT.anchoredPosition = Vector2.zero;

        gameObject.SetActive(true);
        moveToMouse();

        return;
    }

    void Start()
    {
        moveToMouse();
        return;
    }

    void Update()
    {
        moveToMouse();

        if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            dropIt();
        }

        return;
    }

    void moveToMouse()
    {
        transform.position = Input.mousePosition;
        return;
    }

    void dropIt()
    {
        if(bookNavigation != null && childRT != null)
        {
            bool inMainWindow = bookNavigation.mouseIsOverMainWindow();
            if(inMainWindow)
            {
                // Released over the main window, the object joins the world parent and becomes the
                // adjustment tool's active object.
                childRT.SetParent(baseWorldParent);
                bookNavigation.adjustmentControl.setObjectActive(childRT.GetComponent<FurnitureControl>());
            }
            else
            {
                // Released elsewhere, the object is destroyed, the selection is cleared and the
                // scene contents list is refreshed.
                childRT.GetComponent<ObjectControl>().destroyThis(true);
                bookNavigation.adjustmentControl.clearObjectsActive();
                bookNavigation.UpdateSceneContentsList();
                childRT.gameObject.SetActive(false);
            }

            childRT = null;
        }

        gameObject.SetActive(false);

        return;
    }
}
