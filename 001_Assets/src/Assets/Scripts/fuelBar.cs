/*
 * Shows a fuel gauge built from a fill bar, an empty bar and a text count. setF and fillup set the
 * amount, use spends one unit, and each of them ends in setBars, which rescales, moves, retextures
 * and tints both bars from fuel and maxfuel.
 */
using UnityEngine;

[System.Serializable]
public class fuelBar : MonoBehaviour {
	public LevelController Controller;
	public int fuel;
	public int maxfuel;
	public float per;
	public Transform t;
	public Transform fill;
	public Transform empt;
	public TextMesh text;
	public Material fillMat;
	public Material emptMat;
	public Texture2D bars;
	public Texture2D nobar;
	public Renderer bg;
	
	public fuelBar (){
	}
	
	public void  Start (){
		// Reading renderer.material gives each bar its own material, so the texture and tint
		// changes below touch only these bars.
		this.fillMat = this.fill.renderer.material;
		this.emptMat = this.empt.renderer.material;
	}
	
	public void  fillup (){
		this.fuel = this.maxfuel;
		this.per = 1;
		this.setBars();
	}
	
	public void  show (){
		// Only positive tool numbers outside the listed ones show the gauge.
		if(Controller.tool>0 && Controller.tool !=4 && Controller.tool!=9 && Controller.tool!=13 && Controller.tool!=12){
			this.fill.renderer.enabled = true;
			this.empt.renderer.enabled = true;
			this.text.renderer.enabled = true;
			this.bg.enabled = true;
		}
	}
	
	public void  hide (){
		this.fill.renderer.enabled = false;
		this.empt.renderer.enabled = false;
		this.text.renderer.enabled = false;
		this.bg.enabled = false;
	}
	
	public void  setBars (){
		// per is the filled fraction, with 0 when maxfuel is 0.
		this.per = this.maxfuel > 0 ? this.fuel/(float)this.maxfuel : 0;
		// Above 100 units or at 3 or fewer, a plain texture replaces the per-unit bar texture.
		if(this.maxfuel>100 || this.maxfuel <=3){
			this.fillMat.mainTexture = this.nobar;
			this.emptMat.mainTexture = this.nobar;
		}else{
			this.fillMat.mainTexture = this.bars;
			this.emptMat.mainTexture = this.bars;
		}
		var newScale = this.fill.localScale;
		newScale.x = this.per;
		this.fill.localScale = newScale;
		newScale = this.empt.localScale;
		newScale.x = 1-this.per;
		this.empt.localScale = newScale;
		
		var newPos = this.fill.localPosition;
		// With per 0.25 the fill gets scale 0.25 at x 1.25 and the empty bar scale 0.75 at x 6.25,
		// the middles of 0 to 2.5 and 2.5 to 10.
		newPos.x = per*5;
		this.fill.localPosition = newPos;
		
		newPos = this.empt.localPosition;
		newPos.x = 10-(1-per)*5;
		this.empt.localPosition = newPos;
		
		var texScale = this.fillMat.mainTextureScale;
		// The bar texture repeats once per unit minus 0.1, so 7 units of fuel give 6.9 repeats.
		texScale.x = fuel-.1f;
		this.fillMat.mainTextureScale = texScale;
		
		texScale = this.emptMat.mainTextureScale;
		texScale.x = maxfuel-fuel-.1f;
		this.emptMat.mainTextureScale = texScale;
		
		// The empty part turns red below 10 percent or under 2 units.
		if(this.per<.1f || this.fuel < 2){
			this.emptMat.SetColor("_TintColor", new Color(1,0,0,.25f));
		}else{
			this.emptMat.SetColor("_TintColor", new Color(0,0,0,.25f));
		}
		
		this.text.text = this.fuel.ToString("##0")+"/"+this.maxfuel.ToString("##0");
	}
	
	public bool  use (){
		if(this.fuel>0){
			this.fuel -= 1;
			// Empty fuel returns false and leaves the display unchanged.
			this.per = this.fuel/(float)maxfuel;
			this.setBars();
			return true;
		}
		return false;
	}
	
	public int getF (){
		return this.fuel;
	}
	
	public void  setF (int f){
		// Sets a new capacity and fills it completely.
		this.maxfuel = f;
		this.fuel = f;
		this.setBars();
	}
}
