using UnityEngine;

namespace UnityChan
{
	/// <summary>
	/// The radius is only drawn as a green wire sphere when the object is selected in the editor.
	/// </summary>
	public class SpringCollider : MonoBehaviour {

	public float    radius  = 0.5f; // Collider Radius
	
	void OnDrawGizmosSelected() {
		// Draw works only in Editor
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(this.transform.position, radius);
	}
}
}
