/*
 * Serializable record of one placed scene object: its layout, appearance, value, text and parent.
 * One constructor rebuilds it from JSON and upgrades data saved before objectType existed. The
 * other reads the same fields from a live GameObject through its FurnitureControl and
 * ObjectControl components.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

[Serializable]
public class Furniture
{
    //deprecated
    public string name { get; set; }
    public Vector3 pos { get; set; }
    public Vector2 size { get; set; }

    public int uid;
    public float rotation;
    public bool visible = true;
    public bool locked;
    public string color;
    public string textcolor;
    public string image;
    public float value;
    public string text;
    public int fontSize;
    public string parentName;

    public ObjectControl.ObjectType objectType;

    [JsonConstructor]
    public Furniture(int id, int uid, string name, Vector3 pos, Vector2 size, float rotation, bool visible, bool locked, string color,
                     string textcolor, string image, float value, string text, int fontSize, string objectType, string parentName)
    {
        this.name = name;
        this.pos = pos;
        this.size = size;
        this.uid = uid;
        this.rotation = rotation;
        this.visible = visible;
        this.locked = locked;
        this.color = color;
        this.textcolor = textcolor;
        this.image = image;
        this.value = value;
        this.text = text;
        this.fontSize = fontSize;
        this.parentName = parentName;
        // A null parent name becomes empty, so the record never holds null here.
        if (parentName == null)
        {
            this.parentName = string.Empty;
        }

        if (objectType == null || objectType == string.Empty)  //this means its an older scene that didn't have objectType explicitly defined yet
        {
            this.objectType = ObjectControl.ObjectType.Object;
            // Older data is forced visible, overriding the stored flag.
            this.visible = true;
            this.image = name.Split('(')[0];//remove (1) from end of object name, this adjusts for an older bug
            Vector2 imageSize = GameControl.instance.resources.GetImageResolution(this.image);
            // Older sizes were scale factors: a stored size of (2, 1) on a 100 x 50 image becomes
            // (100, 25). This path needs GameControl.instance and its resources to exist.
            this.size = new Vector2(this.size.x * imageSize.x * 0.5f, this.size.y * imageSize.y * 0.5f);
            this.pos = this.pos * 50.9433962f;
        }
        else
        {
            // Enum.Parse is case-sensitive here and throws on a name that is not in ObjectType.
            this.objectType = (ObjectControl.ObjectType)(Enum.Parse(typeof(ObjectControl.ObjectType), objectType));

        }

    }

    public Furniture(GameObject g)
    {
        FurnitureControl myFurnitureControl = g.GetComponent<FurnitureControl>();
        ObjectControl control = g.GetComponent<ObjectControl>();
        this.name = g.name;
        // anchoredPosition is a Vector2, so the stored z is 0.
        this.pos = myFurnitureControl.myRT.anchoredPosition;
        this.size = myFurnitureControl.getSizeDelta();
        this.rotation = myFurnitureControl.myRT.localRotation.eulerAngles.z;
        // activeSelf reads only the object's own flag, not whether its parents are active.
        this.visible = g.activeSelf;
        this.locked = myFurnitureControl.getLocked();

        this.color = control.getColor();
        this.textcolor = control.getTextColor();
        this.image = control.getImage();        
        this.value = control.myValue;
        this.text = control.getTextWritten();
        this.fontSize = control.getFontSize();
        this.objectType = control.myObjectType;
        this.parentName = control.myParentName;

    }
}
