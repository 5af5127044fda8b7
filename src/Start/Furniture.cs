// The start: the furniture prefabs that ResourceLibrary.CreateGameObjectNew loads (Velnefen_2017/FurnitureItem_*),
// shared by the layout editor and the scenario runner, and the temporary choice text that ObjectControl puts on an
// object without text (Designer_2017/ObjectChoiceText).
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	static void FurniturePrefabs(){
		Player.AddPrefab("Velnefen_2017/FurnitureItem_Object", () => FurnitureItem(ObjectControl.ObjectType.Object));
		Player.AddPrefab("Velnefen_2017/FurnitureItem_Button", () => FurnitureItem(ObjectControl.ObjectType.Button));
		Player.AddPrefab("Velnefen_2017/FurnitureItem_Text", () => FurnitureItem(ObjectControl.ObjectType.Text));
		Player.AddPrefab("Velnefen_2017/FurnitureItem_Panel", () => FurnitureItem(ObjectControl.ObjectType.Panel));
		Player.AddPrefab("Velnefen_2017/FurnitureItem_Meter", () => FurnitureItem(ObjectControl.ObjectType.Meter));
		Player.AddPrefab("Designer_2017/ObjectChoiceText", () => Label("ObjectChoiceText", null));
	}

	// Root: FurnitureControl, ObjectControl, its Image (the body; black backing of a meter) and a disabled Outline,
	// pointer entries to FurnitureControl. Button, Text and Meter add a meter fill and/or a text with its edit field.
	static void FurnitureItem(ObjectControl.ObjectType type){
		GameObject go = Obj("FurnitureItem_" + type, null);
		FurnitureControl fc = go.AddComponent<FurnitureControl>();
		ObjectControl oc = go.AddComponent<ObjectControl>();
		fc.myRT = oc.myRT = (RectTransform)go.transform;
		fc.myOC = oc;
		oc.myFC = fc;
		oc.myObjectType = type;
		oc.myImage = go.AddComponent<Image>();
		go.AddComponent<Outline>().enabled = false;
		On(go, EventTriggerType.PointerDown, fc, "hitMain");
		On(go, EventTriggerType.PointerEnter, fc, "hoverMain");
		On(go, EventTriggerType.PointerClick, fc, "clickedMain");
		if (type == ObjectControl.ObjectType.Meter) {
			oc.myMeterImage = Add<Image>("Meter", go.transform);
			oc.myMeterImage.type = Image.Type.Filled;
		}
		if (type == ObjectControl.ObjectType.Button || type == ObjectControl.ObjectType.Text || type == ObjectControl.ObjectType.Meter) {
			oc.myText = Label("Text", go.transform);
			oc.myInputField = Field("InputField", go.transform);
			oc.myInputField.onEndEdit.AddPersistentListener(oc, "endEditInputField");
			oc.myInputField.gameObject.SetActive(false);
		}
	}
}
