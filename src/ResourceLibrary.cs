/*
 * Keeps named, tagged catalogues of sprites, sounds, prefabs and SVG assets, and answers lookups
 * by name or by tag filter. Entries are registered through the Add overloads. An image or sound
 * registered without its asset is marked as coming online, and the first request for it through
 * GetSprite, GetBackgroundSprite or GetAudioClip hands the entry to the matching loader control to
 * fetch. Each lookup is a linear scan that returns the first entry with an equal name, so with
 * duplicate names the earliest added entry wins. CreateGameObjectNew builds scene objects from
 * fixed Resources prefabs and gives each its image by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using SimpleJSON;
using SVGImporter;

public class ResourceLibrary : MonoBehaviour {
    public GameObject svgPrefab;
    /// <summary>
    /// Receives image entries whose sprite is missing: grabSprite passes the entry itself to
    /// downloadTexture.
    /// </summary>
    public LoadImageControl myLoadImageControl;
    public LoadJSONControl myLoadJSONControl;
    /// <summary>
    /// Receives sound entries whose clip isn't loaded yet, from grabSound.
    /// </summary>
    public LoadSoundControl myLoadSoundControl;

    /// <summary>
    /// An image entry. Add sets imageLoaded and fromOnline as opposites, from whether a sprite was
    /// supplied, and name is the key for every lookup.
    /// </summary>
    [System.Serializable]
    public class Image {
        public Sprite sprite;
        public string[] tags;
        public bool imageLoaded;
        public bool fromOnline;
        public string name = "unknown";
        public string path = string.Empty;
    }

    [System.Serializable]
    public class Sound {
        public AudioClip audioClip;
        public string[] tags;
        public bool soundLoaded;
        public bool fromOnline;
        public string name = "unknown";
        public string path = string.Empty;
    }

    [System.Serializable]
    public class Prefab {
        public GameObject prefab;
        public string[] tags;
        public string name = "unknown";
    }

    [System.Serializable]
    public class SVG {
        public SVGAsset prefab;
        public string[] tags;
        public bool fromOnline;
        public bool imageLoaded;
        public string name = "unknown";
        public string path = string.Empty;
    }

    [SerializeField]
    public List<Image> images = new List<Image>();

    [SerializeField]
    public List<Sound> sounds = new List<Sound>();

    /// <summary>
    /// Private, but serialized so it can be filled in the Inspector; from code, only Add and Clear
    /// change it.
    /// </summary>
    [SerializeField]
    List<Prefab> prefabs = new List<Prefab>();

    [SerializeField]
    public List<SVG> svgAssets = new List<SVG>();

    

    /// <summary>
    /// Searches SVGs, then images, then prefabs. Sounds are not searched, so a name used only by a
    /// sound gives false.
    /// </summary>
    public bool Has(string id) {
        foreach (SVG svg in svgAssets) {
            if (svg.name == id) return true;
        }
        foreach (Image image in images) {
            if (image.name == id) return true;
        }
        foreach (Prefab prefabInst in prefabs) {
            if (prefabInst.name == id) return true;
        }
        return false;
    }
    
    /// <summary>
    /// An SVG's size is its canvas rectangle times 100; for example, a 9.6 by 5.4 canvas gives 960
    /// by 540. An SVG entry with no asset falls through to the image list, and if nothing fits the
    /// answer is 100 by 100.
    /// </summary>
    public Vector2 GetImageResolution(string name) {
        foreach (SVG svg in svgAssets) {
            if (svg.name == name) {
                if (svg.prefab != null) {
                    return new Vector2(svg.prefab.canvasRectangle.width, svg.prefab.canvasRectangle.height) * 100;
                }
            }
        }
        foreach (Image image in images) {
            if (image.name == name) {
                // imageLoaded is checked as well, so a 10 by 10 placeholder left in sprite by
                // grabSprite isn't reported as the size while imageLoaded is false.
                if (image.sprite != null && image.imageLoaded) {
                    return new Vector2(image.sprite.texture.width, image.sprite.texture.height);
                }
            }
        }
        return new Vector2(100, 100);
    }

    public Image GetImage(string name) {
        foreach(Image image in images) {
            if (image.name == name) {
                return image;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike GetImage, this may start a download through grabSprite and return a placeholder. It
    /// returns null only when no image has the name.
    /// </summary>
    public Sprite GetSprite(string name) {
        foreach(Image image in images) {
            if (image.name == name) {
                return grabSprite(image);
            }
        }
        return null;
    }

    public Sound GetSound(string name) {
        foreach (Sound sound in sounds) {
            if (sound.name == name) {
                return sound;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null both when no sound has the name and while its clip is still being fetched.
    /// </summary>
    public AudioClip GetAudioClip(string name) {

        foreach (Sound sound in sounds) {
            if (sound.name == name) {
                return grabSound(sound);
            }
        }
        return null;
    }

    /// <summary>
    /// SVG tags take precedence over image tags with the same name. An unknown name gets an empty
    /// array.
    /// </summary>
    public string[] getTagList(string imageName) {
        foreach (SVG asset in svgAssets) {
            if (asset.name == imageName) {
                return asset.tags;
            }
        }
        foreach (Image image in images) {
            if (image.name == imageName) {
                return image.tags;
            }
        }
        return new string[]{};
    }


    public SVGAsset GetSVG(string id) {
        foreach(SVG svg in svgAssets) {
            if (svg.name == id) {
                return svg.prefab;
            }
        }
        return null;
    }

    public SVG GetSVG_obj(string id) {
        foreach (SVG svg in svgAssets) {
            if (svg.name == id) {
                return svg;
            }
        }
        return null;
    }

    /// <summary>
    /// targetTag and notTag are slash-separated lists. An entry is listed when its tags hit targets
    /// at least as many times as there are targets; for example, target "Button/Red" against tags
    /// {Button, Red, Large} gives 2 of 2. Hits are counted per tag, so a repeated tag counts twice.
    /// Images, prefabs and SVGs are scanned in that order, so names come back grouped by kind.
    /// </summary>
    public List<string> GetStringList(string targetTag="", string notTag="") {
        List<string> returnList = new List<string>();
        // An excluded tag sets the count below any reach, so one excluded tag removes an image
        // however many targets it matched, before or after it.
        string[] targetTags = targetTag.Split('/');
        // An empty notTag splits into one empty string, so it only excludes entries that carry an
        // empty tag.
        string[] notTags = notTag.Split('/');
        int found = 0;
        foreach(Image image in images) {
            found = 0;
            foreach(string s in image.tags) {
                foreach(string targ in targetTags) {
                    if (s == targ) {
                        found++;
                    }
                }
                foreach(string targ in notTags) {
                    if (s == targ) {
                        found = int.MinValue;
                    }
                }
            }
            // An empty targetTag also splits into one empty string, so Length is 1 and an entry
            // then needs an empty tag to be listed.
            if (found >= targetTags.Length) {
                returnList.Add(image.name);
            }

        }
        foreach (Prefab prefabInst in prefabs) {
            found = 0;
            foreach (string s in prefabInst.tags) {
                foreach (string targ in targetTags) {
                    if (s == targ) {
                        found++;
                    }
                }
                foreach (string targ in notTags) {
                    if (s == targ) {
                        // Here each excluded tag takes one off the count. For example, tags {A, A,
                        // X} with target "A" and notTag "X" give 2 - 1 = 1, which reaches 1, so
                        // the prefab is listed.
                        found--;
                    }
                }
            }
            if (found >= targetTags.Length) {
                returnList.Add(prefabInst.name);
            }

        }
        foreach (SVG svg in svgAssets) {
            found = 0;
            foreach (string s in svg.tags) {
                foreach (string targ in targetTags) {
                    if (s == targ) {
                        found++;
                    }
                }
                foreach (string targ in notTags) {
                    if (s == targ) {
                        found = int.MinValue;
                    }
                }
            }
            if (found >= targetTags.Length) {
                returnList.Add(svg.name);
            }

        }
        return returnList;                
    }

    public List<string> GetSoundList(string targetTag = "", string notTag = "") {
        List<string> returnList = new List<string>();
        string[] targetTags = targetTag.Split('/');
        string[] notTags = notTag.Split('/');
        int found = 0;
        foreach (Sound sound in sounds) {
            found = 0;
            foreach (string s in sound.tags) {
                foreach (string targ in targetTags) {
                    if (s == targ) {
                        found++;
                    }
                }
                foreach (string targ in notTags) {
                    if (s == targ) {
                        found = int.MinValue;
                    }
                }
            }
            // The extra condition lists every sound when both filters are empty; the image, prefab
            // and SVG scans have no such case.
            if (found >= targetTags.Length || (targetTag == string.Empty && notTag == string.Empty)) {
                returnList.Add(sound.name);
            }

        }
        return returnList;
    }

    
    /// <summary>
    /// Same lookup as GetSprite, including starting a download for a missing sprite.
    /// </summary>
    public Sprite GetBackgroundSprite(string id) {
        foreach (Image s in images) {
            if (s.name == id) {
                return grabSprite(s);
            }
        }
        return null;
    }
    

    /// <summary>
    /// Returns null both for an unknown id and for an entry whose prefab is unset.
    /// </summary>
    public GameObject getPrefab(string id) {
        foreach (Prefab p in prefabs) {
            if (p.name == id) {
                if (p.prefab != null) {
                    return p.prefab;
                }
                else {
                    return null;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// An image carrying the tag "Embrace" is dropped without being added. Otherwise a null sprite
    /// marks the entry as fromOnline and not loaded, to be fetched on first request. Names aren't
    /// checked, so re-adding a name leaves the earlier entry as the one lookups find.
    /// </summary>
    public void Add(string id, Sprite sprite, string[] tags, string path) {
        foreach (string s in tags) {
            if (s == "Embrace") {
                return;
            }
        }
        Image image = new Image();
        image.name = id;
        image.tags = tags;
        image.sprite = sprite;
        image.path = path;
        image.imageLoaded = (sprite != null);
        image.fromOnline = (sprite == null);
        images.Add(image);
    }

    /// <summary>
    /// Prefab entries have no load state; the GameObject is stored as given.
    /// </summary>
    public void Add(string id, GameObject prefab, string[] tags) {
        Prefab temp = new Prefab();
        temp.name = id;
        temp.tags = tags;
        temp.prefab = prefab;
        prefabs.Add(temp);
    }

    /// <summary>
    /// As with images, a null asset marks the SVG as fromOnline and not loaded.
    /// </summary>
    public void Add(string id, SVGAsset svg, string[] tags, string path) {
        SVG temp = new SVG();
        temp.name = id;
        temp.prefab = svg;
        temp.tags = tags;
        temp.fromOnline = (svg == null);
        temp.imageLoaded = (svg != null);
        temp.path = path;
        svgAssets.Add(temp);
    }

    /// <summary>
    /// A null clip marks the sound as fromOnline and not loaded; grabSound fetches it on first
    /// request.
    /// </summary>
    public void AddSound(string id, AudioClip ac, string[] tags, string path) {
        Sound s = new Sound();
        s.name = id;
        s.tags = tags;
        s.audioClip = ac;
        s.path = path;
        s.soundLoaded = (ac != null);
        s.fromOnline = (ac == null);
        sounds.Add(s);
    }

	public void Clear()
	{   
        // Empties all four lists, prefabs included.
        images.Clear();
        prefabs.Clear();
        svgAssets.Clear();
        sounds.Clear();
        
	}

    /// <summary>
    /// Leaves prefab and SVG entries in place.
    /// </summary>
    public void ClearAllButPrefabs() {
        images.Clear();
        sounds.Clear();
    }

    /// <summary>
    /// Same effect as ClearAllButPrefabs: only images and sounds are emptied.
    /// </summary>
    public void ClearAllButPrefabsAndHeads() {
        images.Clear();
        sounds.Clear();
    }

    /// <summary>
    /// Picks a prefab from Resources by objectType. A type with no branch here returns null without
    /// instantiating anything. The new object needs an ObjectControl, which loads the image by name
    /// and then builds its action list.
    /// </summary>
    public GameObject CreateGameObjectNew(string nameIs, string image, ObjectControl.ObjectType objectType) {
        GameObject returnObject = null;
        if (objectType == ObjectControl.ObjectType.Object) {//default is object
            returnObject = Instantiate(Resources.Load("Velnefen_2017/FurnitureItem_Object")) as GameObject;
        }else if (objectType == ObjectControl.ObjectType.Button) {
            returnObject = Instantiate(Resources.Load("Velnefen_2017/FurnitureItem_Button")) as GameObject;
        }
        else if (objectType == ObjectControl.ObjectType.Text) {
            returnObject = Instantiate(Resources.Load("Velnefen_2017/FurnitureItem_Text")) as GameObject;
        }
        else if (objectType == ObjectControl.ObjectType.Panel) {
            returnObject = Instantiate(Resources.Load("Velnefen_2017/FurnitureItem_Panel")) as GameObject;
        }
        else if (objectType == ObjectControl.ObjectType.Meter) {
            returnObject = Instantiate(Resources.Load("Velnefen_2017/FurnitureItem_Meter")) as GameObject;
        }
        if (returnObject == null) {
            return null;
        }
        returnObject.name = nameIs;

        returnObject.GetComponent<ObjectControl>().changeImage(image, null);
        returnObject.GetComponent<ObjectControl>().setActionList();

        return returnObject;
    }

    /// <summary>
    /// When the sprite is missing, a download starts and a 10 by 10 placeholder named after the
    /// entry is kept and returned at once. Later calls while loading get the same placeholder and
    /// start no other download.
    /// </summary>
    Sprite grabSprite(Image fromImage) {
        if (fromImage.sprite != null) {
            return fromImage.sprite;
        }
        else {
            myLoadImageControl.downloadTexture(fromImage);
            Sprite placeSprite = Sprite.Create(new Texture2D(10, 10, TextureFormat.DXT1, false), new Rect(0.0f, 0.0f, 10, 10), new Vector2(0.5f, 0.5f));
            placeSprite.name = fromImage.name;
            fromImage.sprite = placeSprite;
            return placeSprite;
        }
    }

    /// <summary>
    /// A clip counts only when soundLoaded is also true. Otherwise downloadSound gets the entry and
    /// null is returned. Nothing is stored, so each call made before the clip arrives calls
    /// downloadSound again.
    /// </summary>
    AudioClip grabSound(Sound fromSound) {
        if (fromSound.audioClip != null && fromSound.soundLoaded) {
            return fromSound.audioClip;
        }
        else {
            myLoadSoundControl.downloadSound(fromSound);
            return null;
        }
    }

}
