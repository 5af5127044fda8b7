/*
 * Copies the live scene back into the shared SceneStates data before saving: either the objects
 * and background from the scene creator, or the sticker state nodes from the scriptor. Both
 * methods read the current SceneSaveLoadInstance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO.Compression;
using Newtonsoft.Json;

public static class SceneSaveLoad {
    public static SceneSaveLoadInstance instance;

    

    /// <summary>
    /// Rebuilds the furniture list from scratch, giving each object its position in sceneObjects as
    /// uid. A null or empty background is stored as "none", and the title comes from GameControl's
    /// scene name.
    /// </summary>
    public static void updateMadScene() {
        SceneStates.instance.madScene.furniture.Clear();
        int index = 0;//force this to be added in order of depth in GOZ
        foreach (ObjectControl oc in SceneSaveLoadInstance.instance.sceneObjects) {
            SceneStates.instance.madScene.AddFurniture(new Furniture(oc.gameObject) {uid = index});
            index++;
        }
        if (SceneSaveLoadInstance.instance.background == null || SceneSaveLoadInstance.instance.background == "") {
            SceneStates.instance.madScene.background = "none";
        }
        else {
            SceneStates.instance.madScene.background = SceneSaveLoadInstance.instance.background;
        }
        SceneStates.instance.madScene.title = GameControl.instance.sceneName;
    }

    public static void updateDictNodes() {
        StickerManager sm = SceneSaveLoadInstance.instance.sm;
        // Without a sticker manager, the existing dictNodes is left untouched.
        if (sm == null) {
            return;
        }
        // Keyed by each node's own index; Dictionary.Add throws if two stickers share an index.
        SceneStates.instance.dictNodes = new Dictionary<int, StateNode>();
        for (int i = 0; i < sm.stickers.Count; i++) {
            SceneStates.instance.dictNodes.Add(sm.stickers[i].myStateNode.index, sm.stickers[i].myStateNode);
        }
    }
}
