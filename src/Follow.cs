using UnityEngine;

/// <summary>
/// Also runs in the editor, so the offset shows while editing. Without a target nothing moves.
/// </summary>
[ExecuteInEditMode]
public class Follow : MonoBehaviour {
	public Transform target;
	public Vector3 offset;

	// Late update should be called after Update methods
	void LateUpdate () {

		if (target) {
			transform.position = target.position + offset;
		}
	}
}
