/*
 * Builds the editor panel for a branch node, either an if/else chain or a random pick, and keeps
 * its rows in step with the node's choices. ifList and sn.choices are index-aligned, one row per
 * choice, and the last row acts as the else, with new rows inserted above it. After every change,
 * redoConditionalTitles relabels the rows and rebuilds the sticker's output nodes in row order.
 * redoDependencies then keeps the add button at the bottom and refreshes lines and height. setItUp
 * must run first, since it creates the list, the controls and the rows for stored choices.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StickerControl_If : MonoBehaviour {

    public StickerControl sc;
    public IfStateNode sn;

    Dropdown whichTypeDropdown;
	Text subtitleText2;
	Text subtitleText3;
    InputField conditionalTextField;
    Button addChoiceButton;


    List<IfLineControl> ifList;

	public void setItUp(IfStateNode isn) {
		sc = gameObject.GetComponent<StickerControl>();
		sn = isn;
        ifList = new List<IfLineControl>();
        
		sc.titleText.text = "Branch";
		whichTypeDropdown = sc.addDropdown ();
		List<string> randomOrIf = new List<string> ();
		randomOrIf.Add ("Regular If/Then");
		randomOrIf.Add ("Random");
		whichTypeDropdown.ClearOptions ();
		whichTypeDropdown.AddOptions (randomOrIf);
		// Dropdown index 0 is regular if/then and 1 is random, and ifTypeChanged reads it back the
		// same way.
		if (sn.isRandom) {
			whichTypeDropdown.value = 1;
		} else {
			whichTypeDropdown.value = 0;
		}
		whichTypeDropdown.onValueChanged.AddListener( delegate {ifTypeChanged(whichTypeDropdown.value);} );

        if (true) {
            Text t2 = sc.addText();
            t2.alignment = TextAnchor.UpperLeft;
            t2.rectTransform.sizeDelta = new Vector2(t2.rectTransform.sizeDelta.x, 150f);
            t2.verticalOverflow = VerticalWrapMode.Overflow;
            t2.text = "Statement can simply be a variable {variable_name} that's \"true\" or \"false\", or a comparison of number values using =, >, <, >=, <=, or !=. Operations like +, -, *, / are also allowed.";
        }


        addChoiceButton = sc.addButton();
        addChoiceButton.transform.GetChild(0).GetComponent<Text>().text = "Add Another";
        addChoiceButton.onClick.AddListener(AddBlankCondition);

		// Stored choices are added with fromScript true, so only ifList grows and the already
		// filled sn.choices is left alone.
		for (int i = 0; i < sn.choices.Count; i++) {
			IndexAndContent thisOne = sn.choices[i];
			AddCondition(true, thisOne.conditional);
		}

        redoDependencies();
	}

    public void AddBlankCondition()
    {
        AddCondition(false, "true");
    }

    public void AddCondition(bool fromScript, string conditional)
    {
        IfLineControl ilc = new IfLineControl();

        // In an if/then chain with at least two choices, the new choice goes just above the last
        // so the else stays last. Example: [if, else] becomes [if, new, else], and the row is
        // inserted at ifList index 3 - 2 = 1 to match.
        if (!fromScript)
        {
            IndexAndContent iandc = new IndexAndContent();
            //If bottom is an else, make the top of it.
            if (sn.choices.Count > 1 && !sn.isRandom)
            {
                sn.choices.Insert(sn.choices.Count - 1, iandc);
                ifList.Insert(sn.choices.Count - 2, ilc);

                ifList[sn.choices.Count - 1].moveToBottom();
            } else
            {
                sn.choices.Add(iandc);
                ifList.Add(ilc);
            }
        } else
        {
            //We're loading all the choices from the loaded SN.
            ifList.Add(ilc);
        }

        ilc.sci = this; //This shouldn't even be needed, but whatever.

        //Set all the visual elements.
        ilc.typeIs = 0;
        ilc.titleIs = sc.addText();
        int num = ifList.Count;
        ilc.titleIs.text = "Option " + num + "";

        ilc.choiceConditional = sc.addInputField();
        ilc.choiceConditional.text = conditional;
        ilc.choiceConditional.onValueChanged.AddListener(delegate { choiceConditionalChanged(ilc.choiceConditional.text, ilc); });

        ilc.stringNode = sc.addStringNode(ilc.choiceConditional.transform);
        ilc.deleteButton = sc.addDeleteNode(null, ilc, null, this);
        ilc.bottomLine = sc.addHorizontalLine();

        if (!fromScript)
        {
            // Pads sn.choices with blank "true" choices at index -1 until it is as long as ifList,
            // so indexes used by deleteChoice and choiceConditionalChanged stay valid.
            while(sn.choices.Count < ifList.Count)
            {
                IndexAndContent blank = new IndexAndContent();
                blank.index = -1;
                blank.conditional = "true";
                sn.choices.Add(blank);
            }
        }


        // Moving the last row's controls to the end keeps the else row below the controls just
        // added.
        if (ifList.Count > 1) ifList[ifList.Count - 1].moveToBottom();

        redoConditionalTitles();
        redoDependencies();
    }

    public void deleteChoice(IfLineControl ilc)
    {
        // Walks backwards so RemoveAt does not shift entries still to check. The same index is
        // removed from sn.choices, which relies on the two lists being aligned.
        for (int i = ifList.Count - 1; i >= 0; i--)
        {
            if (ifList[i] == ilc)
            {
                //remove from list of them
                ifList.RemoveAt(i);

                //Remove from list of nodes used for lines.
                sc.outputNodes.Remove(ilc.stringNode);
                //Remove the lines from the node. Also remove each one's pair.
                ilc.stringNode.clearLines();

                //Lights out
                ilc.titleIs.gameObject.SetActive(false);
                ilc.choiceConditional.gameObject.SetActive(false);
                ilc.bottomLine.SetActive(false);

                Object.Destroy(ilc.deleteButton.gameObject);
                Object.Destroy(ilc.titleIs.gameObject);
                Object.Destroy(ilc.choiceConditional.gameObject);
                Object.Destroy(ilc.bottomLine);

                sn.choices.RemoveAt(i);
            }
        }
        redoConditionalTitles();
        redoDependencies();
    }

    void redoConditionalTitles()
    {
        List<StringNode> nodesToUse = new List<StringNode>();

        for (int i = 0; i < ifList.Count; i++)
        {
            nodesToUse.Add(ifList[i].stringNode);
        }

        // Output nodes are rebuilt from ifList, so their order always follows the rows.
        sc.outputNodes = nodesToUse;

        for (int i = 0; i < ifList.Count; i++)
        {
            int iCopy = i + 1;
            string randomString = "else if: ";
            if (i == 0) randomString = "if: ";
            if (i == ifList.Count - 1) randomString = "else: ";
            // The last row can never be deleted, and the first only while there are more than two
            // rows. Example: with three rows, rows 0 and 1 show the button; with two, neither
            // does.
            ifList[i].deleteButton.gameObject.SetActive((i != 0 || ifList.Count > 2) && i != ifList.Count - 1);
            if (sn.isRandom)
            {
                randomString = "Random " + iCopy;
                // Random branches need no condition, so every field is hidden; otherwise only the
                // else row's field is hidden.
                ifList[i].setInputFieldVisible(false);
            } else
            {
                ifList[i].setInputFieldVisible((i != ifList.Count - 1));
            }
            ifList[i].titleIs.text = randomString;
        }
    }

    public void ifTypeChanged(int value)
    {
        sn.isRandom = value == 1;
        redoConditionalTitles();
        redoDependencies();
    }

    public void conditionalFieldChanged(string value) {
        sn.sym = value;
        redoDependencies();
	}

    public void choiceConditionalChanged(string value, IfLineControl ilc)
    {
        // Stops before the last row, so edits in the else row's field are not stored.
        for (int i = 0; i < ifList.Count-1; i++)
        {
            if (ifList[i] == ilc)
            {
                sn.choices[i].conditional = value;
            }
        }
        redoDependencies();
    }

    void redoDependencies() {
        // Moved last after any row is added so the button stays beneath all rows.
        addChoiceButton.transform.SetAsLastSibling();
        sc.changedSomethingCheckLines();
		sc.resetHeight();
    }

}

/// <summary>
/// Groups the controls of one branch row so they can be shown, hidden, moved or destroyed together.
/// </summary>
public class IfLineControl
{
    public int typeIs; //0=if, 1=branch, 2=else
    public StickerControl_If sci;
    public Text titleIs;
    public DeleteNode deleteButton;
    public InputField choiceConditional;
    public GameObject bottomLine;

    public StringNode stringNode; //This holds onto the readys and such. 

    public void setVisible(bool really)
    {
        titleIs.gameObject.SetActive(really);
        deleteButton.gameObject.SetActive(really);
        choiceConditional.gameObject.SetActive(really);
        bottomLine.SetActive(really);
    }

    /// <summary>
    /// Hiding disables the field and clears its colors but leaves its object active, unlike
    /// setVisible, which deactivates the objects.
    /// </summary>
    public void setInputFieldVisible(bool really)
    {
        if (!really)
        {
            choiceConditional.enabled = false;
            choiceConditional.GetComponent<Image>().color = Color.clear;
            choiceConditional.transform.Find("Text").GetComponent<Text>().color = Color.clear;
            choiceConditional.transform.Find("Placeholder").GetComponent<Text>().color = Color.clear;
        } else
        {
            choiceConditional.enabled = true;
            choiceConditional.GetComponent<Image>().color = Color.white;
            choiceConditional.transform.Find("Text").GetComponent<Text>().color = Color.black;
            choiceConditional.transform.Find("Placeholder").GetComponent<Text>().color = Color.black;
        }

    }

    public void moveToBottom()
    {
        // Order matters: title, delete button, field and line end up last in that order.
        titleIs.transform.SetAsLastSibling();
        deleteButton.transform.SetAsLastSibling();
        choiceConditional.transform.SetAsLastSibling();
        bottomLine.transform.SetAsLastSibling();
    }
    
}
