/*
 * Builds and maintains a scrolling list of rows for global variables and for each scene object's
 * variables. populateList destroys every row and recreates them from VariableControl and the scene
 * object list, following the inspector flags and the section and per-object expand states. The
 * toggle and click handlers flip those states and call it again. The highlighted row survives
 * rebuilds because it is remembered as a name, either plain or "object.variable", and reapplied at
 * the end of populateList unless the book navigation has exactly one target.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class NewVariablePanel : MonoBehaviour {

    //This panel manages several panelLines: global variables, and the variables of each scene object

    public List<LayerPanelAtoms> layerAtomList;
    public Transform spotForButtons;
    public RectTransform atomHolder;
    public BookNavigation bookNavigation;
    public StickerManager sm;
    public ProjectScreenControl psc;

    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public EventSystem eventSystem;


    /// <summary>
    /// These flags choose which sections populateList builds. With globals on and objects off, the
    /// globals are listed without a header and even when collapsed.
    /// </summary>
    public bool showObjectVariables;
    public bool showGlobalVariables;


    private bool globalVariablesIsExpanded= true;
    private bool objectVariablesIsExpanded= true;
    private string whichVariableExpanded= string.Empty;
    /// <summary>
    /// Holds the last selected row, either as a plain global name or as "objectName.variableName".
    /// populateList reapplies it through setHighlighted(string).
    /// </summary>
    public string lastVariableHighlighted= string.Empty;


    public VariableEditorControl variableEditorControl;
    public Scrollbar myScrollbar;

    /// <summary>
    /// populateList overwrites this with -8 at its start, so every row gets width 179 (-8 + 187)
    /// and height 14.
    /// </summary>
    public float widthShift;

	// Use this for initialization
	void Start () {
        // The editor is hidden at startup; clickedVar(string) is the only method here that passes
        // it a variable.
        variableEditorControl.gameObject.SetActive(false);
	}


    public void stoppedPanelFromMovingTemp()
    {

    }

    /// <summary>
    /// Flips the object's variablesShowing flag, which populateList reads to decide whether to list
    /// that object's variables, then rebuilds the list. The row's item must carry a
    /// FurnitureControl.
    /// </summary>
    public void clickedVar(LayerPanelAtoms lpa)
    {
        lpa.myItem.gameObject.GetComponent<FurnitureControl>().variablesShowing= !lpa.myItem.gameObject.GetComponent<FurnitureControl>().variablesShowing;
        populateList();
    }

    public void clickedVar(string varName)
    {
        variableEditorControl.setItGlobalVariableEditor(varName);
    }


    /// <summary>
    /// Both toggles only flip the section state and rebuild. populateList passes the new state to
    /// the header row and uses it to decide whether that section's rows are created.
    /// </summary>
    public void toggleGlobalVariables()
    {
        globalVariablesIsExpanded= !globalVariablesIsExpanded;
        populateList();
    }

    public void toggleObjectVariables()
    {
        objectVariablesIsExpanded= !objectVariablesIsExpanded;
        populateList();
    }

    void centerOnVariable(string varName)
    {
        for(int i=0; i< layerAtomList.Count; i++)
        {
            if(layerAtomList[i].variableName== varName)
            {
                RectTransform targetRT= layerAtomList[i].GetComponent<RectTransform>();
            }
        }
    }

    /// <summary>
    /// Moves the content by one row height per call when the given row lies outside the middle of
    /// the viewport, measured in the ScrollRect's local space.
    /// </summary>
    public void ScrollReposition(RectTransform obj)
    {
        Vector2 contentLocalPosition= scrollRect.transform.InverseTransformPoint(obj.position);

        float screensize= scrollRect.GetComponent<RectTransform>().rect.height;
        float obSize= obj.rect.height;

        // Example: with a viewport 200 high and a row 14 high, a row at local y 120 is above 100,
        // so the content moves down 14. A row at y -120 moves it up 14, and between -100 and 100
        // nothing moves.
        if(contentLocalPosition.y> screensize/2)
            contentPanel.localPosition= new Vector2(contentPanel.localPosition.x, contentPanel.localPosition.y- obSize);

        if(contentLocalPosition.y< -screensize/2)
            contentPanel.localPosition= new Vector2(contentPanel.localPosition.x, contentPanel.localPosition.y+ obSize);
    }


    public void populateList()
    {

        widthShift =-8;


        if(layerAtomList== null){layerAtomList= new List<LayerPanelAtoms>();}
        // Every row from the previous build is destroyed before the list is cleared and refilled,
        // so rows do not pile up across rebuilds.
        for(int i=0; i< layerAtomList.Count; i++)
        {
            Destroy(layerAtomList[i].gameObject);
        }
        layerAtomList.Clear();

        // True only when globals are shown alone; in that case the Global Variables header is
        // skipped and the globals are listed even when collapsed.
        bool uiReallyNeeded= showGlobalVariables && !showObjectVariables;


        //add global variables
        if(showGlobalVariables)
        {
            if(!uiReallyNeeded)
            {
                GameObject newpanel = GameObject.Instantiate(Resources.Load("UI/LayerLine")) as GameObject;  
                LayerPanelAtoms lpa= newpanel.GetComponent<LayerPanelAtoms>();
                lpa.myRT.SetParent(atomHolder);
                newpanel.transform.localScale = Vector3.one;
                newpanel.GetComponent<RectTransform>().sizeDelta= new Vector2(widthShift+187, 14);
                lpa.setItDropdownTitle("Global Variables", null, globalVariablesIsExpanded, this, true, false);
                layerAtomList.Add(lpa);
            }



            if(globalVariablesIsExpanded || uiReallyNeeded)
            {
                // Rows follow the enumeration order of the global variables dictionary.
                List<string> globalVarNames= new List<string>();
                foreach(KeyValuePair<string, VariableAtom> va in VariableControl.globalVariables)
                {
                    globalVarNames.Add(va.Key);
                }

                // useColor flips on every row (true, false, true...) to give striped rows, and it
                // restarts at true in each section.
                bool useColor= true;
                for(int i=0; i< globalVarNames.Count; i++)
                {
                    GameObject newpanel = GameObject.Instantiate(Resources.Load("UI/LayerLine")) as GameObject;
                    LayerPanelAtoms lpa= newpanel.GetComponent<LayerPanelAtoms>();
                    lpa.myRT.SetParent(atomHolder);
                    newpanel.transform.localScale = Vector3.one;

                    bool isHighlighted= (globalVarNames[i]== whichVariableExpanded);
                    newpanel.GetComponent<RectTransform>().sizeDelta= new Vector2(widthShift+187, 14);
                    lpa.setItGlobalVar(globalVarNames[i], null, isHighlighted, i, this, useColor);
                    layerAtomList.Add(lpa);
                    useColor=!useColor;
                }
            }
        }






        if(showObjectVariables) 
        {
            if(!uiReallyNeeded)
            {
                GameObject newpanel = GameObject.Instantiate(Resources.Load("UI/LayerLine")) as GameObject;  
                LayerPanelAtoms lpa= newpanel.GetComponent<LayerPanelAtoms>();
                lpa.myRT.SetParent(atomHolder);
                newpanel.transform.localScale = Vector3.one;
                newpanel.GetComponent<RectTransform>().sizeDelta= new Vector2(widthShift+187, 14);
                lpa.setItDropdownTitle("Object Variables", null, objectVariablesIsExpanded, this, false, false);
                layerAtomList.Add(lpa);
            }

            if(objectVariablesIsExpanded)
            {
                List<ObjectControl> sceneObjects= SceneSaveLoadInstance.instance.sceneObjects;
                bool useColor= true;
                for(int i=0; i< sceneObjects.Count; i++)
                {
                    GameObject newpanel = GameObject.Instantiate(Resources.Load("UI/LayerLine")) as GameObject;  
                    LayerPanelAtoms lpa= newpanel.GetComponent<LayerPanelAtoms>();
                    lpa.myRT.SetParent(atomHolder);
                    newpanel.transform.localScale = Vector3.one;

                    // Each scene object needs a FurnitureControl. Its variablesShowing flag
                    // decides whether this object's variable rows follow its title row.
                    bool objectVarsIsExpanded= sceneObjects[i].GetComponent<FurnitureControl>().variablesShowing;
                    lpa.setItDropdownTitle(sceneObjects[i].name, sceneObjects[i].gameObject, objectVarsIsExpanded, this, false, useColor);
                    layerAtomList.Add(lpa);
                    newpanel.GetComponent<RectTransform>().sizeDelta= new Vector2(widthShift+187, 14);
                    useColor= !useColor;


                    if(objectVarsIsExpanded)
                    {
                        List<string> sceneObjectVariables= VariableControl.getObjectVariableList(lpa.myItem.gameObject.GetComponent<ObjectControl>().myObjectType, false);

                        // Striping of an object's variable rows restarts for every object and does
                        // not depend on the striping of the title rows.
                        bool useColor2= true;
                        for(int j=0; j< sceneObjectVariables.Count; j++)
                        {
                            GameObject newpanel2 = GameObject.Instantiate(Resources.Load("UI/LayerLine")) as GameObject;
                            LayerPanelAtoms lpa2= newpanel2.GetComponent<LayerPanelAtoms>();
                            lpa2.myRT.SetParent(atomHolder);
                            newpanel2.transform.localScale = Vector3.one;
                            newpanel2.GetComponent<RectTransform>().sizeDelta= new Vector2(widthShift+187, 14);
                            lpa2.setItGlobalVar(sceneObjectVariables[j], sceneObjects[i].gameObject, false, j, this, useColor2);
                            layerAtomList.Add(lpa2);
                            useColor2= !useColor2;
                        }
                    }
                }
            }
        }

        ///Bring object that the bookNav is pointing to into the scope of this pane.
        if(bookNavigation!= null &&  bookNavigation.adjustmentControl.currentTargetList.Count==1)
        {
            // With exactly one book navigation target, rows are highlighted by that GameObject.
            // Otherwise the remembered name is used, including when bookNavigation is unset.
            setHighlighted(bookNavigation.adjustmentControl.currentTargetList[0].gameObject);
        }
        else
        {
            setHighlighted(lastVariableHighlighted);
        }
    }



    /// <summary>
    /// Highlights every row whose item is this GameObject and clears the rest, so several rows,
    /// such as an object's title row and its variable rows, can light up together.
    /// </summary>
    public void setHighlighted(GameObject itemGO)
    {
        for(int i=0; i< layerAtomList.Count; i++)
        {
            layerAtomList[i].setHighlight(itemGO== layerAtomList[i].myItem);
        }

        if(psc!=null)
        {
            psc.setToHighlight(string.Empty);
        }
    }

    /// <summary>
    /// Records the row as "objectName.variableName", or as the bare variable name for a row without
    /// an item, then highlights only that exact row instance.
    /// </summary>
    public void setHighlighted(LayerPanelAtoms theLPA)
    {
        lastVariableHighlighted= theLPA.variableName;
        if(theLPA.myItem!=null)
        {
            lastVariableHighlighted= theLPA.myItem.name+"."+ lastVariableHighlighted;
        }

         for(int i=0; i< layerAtomList.Count; i++)
         {
            layerAtomList[i].setHighlight(theLPA==layerAtomList[i]);
         }

         if(psc!=null)
         {
            psc.setToHighlight(string.Empty);
         }

         if(whichVariableExpanded!= string.Empty && whichVariableExpanded!=lastVariableHighlighted)
         {
            clickedVar(string.Empty);
         }
    }

    /// <summary>
    /// Reverses the naming in setHighlighted(LayerPanelAtoms). A name with a dot selects that
    /// variable's row under the item with that object name, and a name without a dot selects the
    /// variable row that has no item.
    /// </summary>
    public void setHighlighted(string variableName)
    {
        

        string varName= variableName;
        string objName= string.Empty;
        if(varName.Contains("."))
        {
            // Example: "Chair.height" gives objName "Chair" and varName "height". Only the first
            // two dot-separated parts are used.
            string[] splitVarNameByObjectName= varName.Split('.');
            objName= splitVarNameByObjectName[0];
            varName= splitVarNameByObjectName[1];
        }

        for(int i=0; i< layerAtomList.Count; i++)
        {
            bool shouldBeSelected= (layerAtomList[i].variableName== varName && ((layerAtomList[i].myItem== null && objName==string.Empty) || (layerAtomList[i].myItem!=null && layerAtomList[i].myItem.name== objName )));
            layerAtomList[i].setHighlight(shouldBeSelected);
        }

        if(psc!=null && variableName!= string.Empty)
        {
            psc.setToHighlight(string.Empty);
        }
    }

    /// <summary>
    /// Refreshes the shown value of each variable row owned by theFC's GameObject. Each value is
    /// looked up under the key "objectName.variableName", built from the row's displayed variable
    /// text.
    /// </summary>
    public void updateObjectVariables(FurnitureControl theFC)
    {
        for(int i=0; i< layerAtomList.Count; i++)
        {
            if(layerAtomList[i].isVariable && layerAtomList[i].myItem== theFC.gameObject)
            {
                layerAtomList[i].setVariable(VariableControl.getVariableAtom_objectVariable(theFC.gameObject.name+"."+ layerAtomList[i].varNameText.text ).writeValue());
            }
        }
    }

    public void addVariableClicked()
    {
        string thenewvarname= "var";
        int numVars= VariableControl.globalVariables.Count;

        // Searches upward from the current count for a free name. For example, existing var0 and
        // var2 give a count of 2; var2 is taken, so var3 is created.
        while(VariableControl.globalVariables.ContainsKey(thenewvarname+ numVars))
        {
            numVars++;
        }

        string finalvarname= thenewvarname+ numVars;
        VariableControl.setGlobalVariable(0, finalvarname, true, VarKind.Null);


        // Sticker rechecking is skipped when there is no StickerManager instance. The variables
        // are then saved for the current project.
        if(StickerManager.instance!=null)
        StickerManager.instance.recheckAllVariableStickers();

        SaveToPrefs.changeProjectVariables(GameControl.instance.projectName, VariableControl.globalVariables);


        // The list is not rebuilt here, so the expanded state and the remembered highlight take
        // effect on the next populateList. clickedVar passes the new name to the editor at once.
        globalVariablesIsExpanded= true;
        lastVariableHighlighted= finalvarname;
        clickedVar(finalvarname);
    }

}
