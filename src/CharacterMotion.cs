using UnityEngine;


/// <summary>
/// Negative input faces the character left (y = 180) and positive input faces it right. Zero input
/// keeps the last facing. Forward receives the input size, from 0 to 1.
/// </summary>
public class CharacterMotion : MonoBehaviour {

		//	アニメーターの制御変数を宣言
		private Animator animator;

		// Use this for initialization
		void Start () {
		//Animatorコンポーネントを取得
			animator=GetComponent<Animator>();
		}
	
		// Update is called once per frame
		void Update () {
		
		//	左右移動
		float x=Input.GetAxis("Horizontal");
		//	左右に向きを変えるため、localEulerAnglesを宣言
		Vector3 localAngle = transform.localEulerAngles;

		// 走る方向にキャラクターを向かせる。
		if (x < 0) {
			//localEulerAngles.y を変更することで、Y軸の回転を指定できる。
			localAngle.y = 180;
		} else if (x > 0) {
			//0は正面。
			localAngle.y = 0;
		}
		//	localAngleを再びlocalEulerAnglesに戻す
		transform.localRotation = Quaternion.Euler(localAngle);
		//	走りアニメーション　Absは絶対値　左右に動かすとAbsのところでfalgを変更し Forwardの数値が変わるようにしている。
		animator.SetFloat("Forward", Mathf.Abs(x));
	}
}
