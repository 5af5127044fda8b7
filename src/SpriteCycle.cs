using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour {
	public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
	[Range(0.0f, 1.0f)]
	public float offset = 0.0f;

	private float totalWidth = 1.0f;
	private float mPosition = 0.0f;
	public float position {
		set{
			float xsc = transform.localScale.x;
			
			mPosition = value;
			if (xsc > 0.0f) {
				mPosition /= xsc;
			}
			
			Vector3 pos = Vector3.zero;
			totalWidth = 0.0f;
			for(int i= 0; i< spriteRenderers.Count; i++){
				SpriteRenderer spriteRenderer = spriteRenderers[i];
				if(spriteRenderer && spriteRenderer.sprite){
					spriteRenderer.transform.localPosition = pos;
					pos.x+= spriteRenderer.sprite.bounds.size.x;
					totalWidth+= spriteRenderer.sprite.bounds.size.x;
				}
			}
			
			float offsetPos = mPosition % totalWidth;
			
			for(int i= 0; i< spriteRenderers.Count; i++){
				SpriteRenderer spriteRenderer = spriteRenderers[i];				
				
				if(spriteRenderer && spriteRenderer.sprite){
					Vector3 cycledPos = spriteRenderer.transform.localPosition + Vector3.right * offsetPos;
					if(cycledPos.x <= - spriteRenderer.sprite.bounds.size.x){
						cycledPos.x+= totalWidth;
					}
					else if(cycledPos.x > totalWidth){
						cycledPos.x-= totalWidth;
					}
					cycledPos.x -= offset * totalWidth;
					spriteRenderer.transform.localPosition = cycledPos;
				}
			}
		}
		get{
			return mPosition;
		}
	}

	void Awake(){
		position = 0.0f;
	}
	
	#if UNITY_EDITOR
	void OnValidate(){
		position = 0.0f;
	}
	#endif
}
