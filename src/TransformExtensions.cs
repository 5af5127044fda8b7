/*
 * Adds Transform helpers for walking up to the root or to the nearest component, and for searching
 * descendants by name.
 */
using UnityEngine;

// This is an extension for Transforms. 
public static class TransformExtensions {
	/// <summary>
	/// Returns the root, or the transform itself if it has no parent.
	/// </summary>
	public static Transform TopParent(this Transform t) {
		if (t.parent == null) { return t; }
		return TopParent(t.parent);
	}

	/// <summary>
	/// Checks this transform first, then each parent up to the root; returns default(T) if none has
	/// T.
	/// </summary>
	public static T GetComponentInClosestParent<T>(this Transform tr) {
		T rtn = default(T);
		bool rounds = false;
		while (!rounds) {
			if (tr.GetComponent<T>() != null) { 
				return tr.GetComponent<T>(); 
			}
			else if (tr.parent == null) {
				rounds = true;
			}
			else {
				tr = tr.parent;
			}
		}
		return rtn;
	}

	public static Transform FindInAllChildren(this Transform t, string nam) {
		// Direct children are searched before recursing depth-first, so a shallow match wins.
		Transform rtn = t.Find(nam);
		if (rtn != null) { return rtn; }
		for (int i = 0; i < t.childCount; i++) {
			rtn = FindInAllChildren(t.GetChild(i), nam);
			if (rtn != null) { return rtn; }
		}
		return null;
	}
}
