/*
 * Fades and grows an object every frame, lowering the alpha of its material's _TintColor by decay
 * and multiplying its scale by grow, and destroys the material instance and the object once alpha
 * reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class foutSc : MonoBehaviour {
	public Texture2D tex;
	public float decay;
	public float grow;

	public foutSc (){
		this.decay = .06f;
		this.grow = 1.1f;
	}
	
	public void  Start (){
		if(this.tex!=null) this.renderer.material.mainTexture = this.tex;
	}
	
	public void  Update (){
		Color cc = this.renderer.material.GetColor("_TintColor");
		cc.a -= decay;
		if(cc.a <= 0 ){
			Destroy(this.renderer.material);
			Destroy(this.gameObject);
		}
		this.renderer.material.SetColor("_TintColor",cc);
		this.transform.localScale = this.transform.localScale*this.grow;
	}
}
