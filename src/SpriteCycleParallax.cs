/*
 * Scrolls the SpriteCycle on the same object by the target's x times factor.x and sets this
 * object's local y to the target's y times factor.y.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour {
	public Transform target;
	public Vector2 factor;

	SpriteCycle spriteCicle;

	void Awake () {
		spriteCicle = GetComponent<SpriteCycle>();
	}

	void Start () {
		// With no target assigned, the main camera is followed, if there is one.
		if(!target && Camera.main){
			target = Camera.main.transform;
		}
	}

	// Update is called once per frame
	void Update () {
		if(target && spriteCicle){
			spriteCicle.position = target.position.x * factor.x;

			Vector3 pos = transform.localPosition;

			pos.y = target.position.y * factor.y;

			transform.localPosition = pos;
		}
	}
}
