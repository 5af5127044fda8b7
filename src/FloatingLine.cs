/*
 * Drags a layer name along the layer panel to reparent or reorder scene objects. The label keeps
 * its horizontal position and follows only the mouse's vertical position. Every frame,
 * checkWhoOver redraws a boundary marker for the row the label would land on. On release, it runs
 * the same check with actOnIt set, which applies the change through the scene singleton and
 * repopulates the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingLine : MonoBehaviour
{
    public LayerPanelControl lpc;

    string myString;
    public Text myText;

    public RectTransform myRT;
    public RectTransform lpaHolder;
    float xAt;

    public void setActiveWithString(string theName)
    {
        myString = theName;
        myText.text = myString;

        gameObject.SetActive(true);

        xAt = myRT.anchoredPosition.x;
        moveToMouse();

        return;
    }

    void Start()
    {
        xAt = myRT.anchoredPosition.x;
        moveToMouse();

        return;
    }

    void Update()
    {
        moveToMouse();

        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            dropIt();
        }

        return;
    }

    void moveToMouse()
    {
        transform.position = Input.mousePosition;
        // Restores the saved x after following the mouse, so only y tracks the pointer.
        myRT.anchoredPosition = new Vector2(xAt, myRT.anchoredPosition.y);

        checkWhoOver(false);

        return;
    }

    void dropIt()
    {
        if(lpc != null)
        {
            lpc.clearBoundaryLines();
            checkWhoOver(true);
        }

        gameObject.SetActive(false);

        return;
    }
    void checkWhoOver(bool actOnIt)
    {
        lpc.clearBoundaryLines();

        float yAt = myRT.anchoredPosition.y;
        float singleLPAHeight = -14f;
        float singleLPAYStart = -7f;

        float inSpot = (yAt - singleLPAYStart) / singleLPAHeight;
        
        int hitInside = -1;
        int highestHit = -1; //if we're not in the middle of the panel, then we want to see if we're above all the panel children

        for(int i=0;i<lpc.layerAtomList.Count;i++)
        {
            if (lpc.layerAtomList[i].isVariable) { continue; }

            // Puts the row's position in the same space as the line by offsetting it with the
            // holder's position.
            float testYAt = lpc.layerAtomList[i].myRT.anchoredPosition.y + lpaHolder.anchoredPosition.y;
            if (testYAt > yAt)
            {
                // Ends as the last row, in list order, that lies above the line.
                highestHit = i;
            }
            float diffFrom = Mathf.Abs(testYAt - yAt);

            // The threshold is 3.5 units, a quarter of the 14-unit row height. For example, a line
            // at y -30 and a row at -28 differ by 2, so the line lands inside that row, unless
            // that row is the dragged item itself.
            if (diffFrom < -0.25f * singleLPAHeight)
            {
                if(lpc.layerAtomList[i].myItem.name != myText.text)
                {
                    hitInside = i;
                }
            }
        }

        // Priority order: drop inside a row, else just below the last row above the line, else at
        // the top as a root object.
        if(hitInside != -1)
        {
            lpc.layerAtomList[hitInside].setBoundaryLines(false, false, true);

            if (actOnIt)
            {
                ObjectControl myOC = SceneSaveLoadInstance.instance.findObjectControl(myText.text);
                myOC.changeParent(lpc.layerAtomList[hitInside].myItem.name, null);

                lpc.populateList();
            }
        } else if(highestHit >= 0)
        {
            lpc.layerAtomList[highestHit].setBoundaryLines(false, true, false);

            if (actOnIt)
            {
                ObjectControl myOC = SceneSaveLoadInstance.instance.findObjectControl(myText.text);
                ObjectControl distOC = SceneSaveLoadInstance.instance.findObjectControl(lpc.layerAtomList[highestHit].myItem.name);

                // The row after the one above, clamped to the last row, supplies the parent the
                // object takes. The parent change is skipped when that parent is the dragged
                // object itself.
                int posToPutIt = Mathf.Min(highestHit + 1, lpc.layerAtomList.Count - 1);

                ObjectControl sameParentOC = SceneSaveLoadInstance.instance.findObjectControl(lpc.layerAtomList[posToPutIt].myItem.name);
                if (sameParentOC.myParentName != myText.text)
                {
                    myOC.changeParent(sameParentOC.myParentName, null);
                }

                SceneSaveLoadInstance.instance.moveObjectAheadOfObject(myOC, distOC);

                lpc.populateList();
            }
        }
        else
        {
            // With no row above, this marks the first row's top edge and, on release, moves the
            // object to root and then to the back.
            lpc.layerAtomList[0].setBoundaryLines(true, false, false);

            if (actOnIt)
            {
                ObjectControl myOC = SceneSaveLoadInstance.instance.findObjectControl(myText.text);
                myOC.changeParent(string.Empty, null);

                SceneSaveLoadInstance.instance.moveObjectToBack(myOC);

                lpc.populateList();
            }
        }
    }
}
