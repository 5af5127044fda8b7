/*
 * Builds a skinned quad at start and plays a looping legacy clip on it. The quad is two units wide
 * and five tall, with its lower edge bound to one bone and its upper edge to another. Mesh,
 * weights, bones and bind poses are assembled first. The renderer then takes the bones and mesh,
 * and the clip is added and played last.
 */
using UnityEngine;

public class BindPoseExample : MonoBehaviour {
	// Use this for initialization
	void Start () {
        gameObject.AddComponent<Animation>();
        gameObject.AddComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer> ();
		Animation anim = GetComponent<Animation> ();

		Mesh mesh = new Mesh ();
		mesh.vertices = new Vector3[] {
			new Vector3 (-1, 0, 0),
			new Vector3 (1, 0, 0),
			new Vector3 (-1, 5, 0),
			new Vector3 (1, 5, 0),
		};
		mesh.uv = new Vector2[] {
			new Vector2 (0, 0),
			new Vector2 (1, 0),
			new Vector2 (0, 1),
			new Vector2 (1, 1)
		};
		mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
		mesh.RecalculateNormals ();

		smr.material = new Material (Shader.Find ("Diffuse"));

		// Each vertex follows exactly one bone at full weight: vertices 0 and 1 at y 0 follow bone
		// 0, and vertices 2 and 3 at y 5 follow bone 1.
		BoneWeight[] weights = new BoneWeight[4];
		// Hook up the vertices to the right weights:
		weights[0].boneIndex0 = 0;
		weights[0].weight0 = 1;
		
		weights[1].boneIndex0 = 0;
		weights[1].weight0 = 1;
		
		weights[2].boneIndex0 = 1;
		weights[2].weight0 = 1;
		
		weights[3].boneIndex0 = 1;
		weights[3].weight0 = 1;
		
		mesh.boneWeights = weights;
		
		Transform[] bones = new Transform[2];
		Matrix4x4[] bindPoses = new Matrix4x4[2];
		
		// Setup the bind poses:
		bones[0] = new GameObject ("Lower").transform;
		bones[0].parent = transform;
		bones[0].localRotation = Quaternion.identity;
		bones[0].localPosition = Vector3.zero;
		// The bind pose maps mesh space into this bone's current space, matching bones[i] to
		// bindPoses[i] by index.
		bindPoses[0] = bones[0].worldToLocalMatrix * transform.localToWorldMatrix;
		
		bones[1] = new GameObject ("Upper").transform;
		bones[1].parent = transform;
		bones[1].localRotation = Quaternion.identity;
		bones[1].localPosition = new Vector3 (0, 5, 0);
		bindPoses[1] = bones[1].worldToLocalMatrix * transform.localToWorldMatrix;
		
		// Assign the bind poses:
		mesh.bindposes = bindPoses;
		
		smr.bones = bones;
		smr.sharedMesh = mesh;

		// Now setup a simple animation for the child bones:
		AnimationCurve curve = new AnimationCurve ();
		curve.keys = new Keyframe[] {
			new Keyframe (0, 0, 0, 0),
			new Keyframe (1, 3, 0, 0),
			new Keyframe (2, 0, 0, 0),
		};
		
		AnimationClip clip = new AnimationClip ();
		clip.SetCurve ("Lower", typeof(Transform), "m_LocalPosition.z", curve);
		// Legacy is required because the Animation component plays only legacy clips. Lower's
		// local z goes 0, 3, 0 over two seconds, so only the bottom edge moves.
		clip.legacy = true;
		clip.wrapMode = WrapMode.Loop;
		
		// setup the animation:
		anim.AddClip (clip, "test");
		anim.Play ("test");
	}
}
