/*
 * Shows a floating hit value with an optional coloured multiplier, fades it out over two seconds
 * and then destroys its own object. setText or setTextNoMult starts the fade, and setTextStatic
 * stops the upward drift.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultColor : MonoBehaviour {
	public Text tHitValue;
	public Text tHitMult;
	public Color colMultA;
	public Color colMultB;
	public Color colMultC;
	public Color colMultD;
	public Color colMultE;
	public Color colMultF;

	float life;
	float startTime;
	bool started;
	bool isStatic;
	void Awake(){
		isStatic=false;
		started=false;
		tHitValue.color = Color.white;
		tHitMult.color = Color.yellow;
		tHitMult.text=string.Empty;
		tHitValue.text=string.Empty;
	}

	public void setTextNoMult(int hitValue){
		tHitValue.text = hitValue.ToString();
		
		startTime=Time.time;
		life=2f;
		started=true;
	}

	public void setTextStatic(){
		isStatic=true;
	}

	public void setText(int hitValue, int hitMult){
		tHitValue.text = hitValue.ToString();
		tHitMult.text = "x"+hitMult.ToString();

		// Colour bands by multiplier: up to 5, 10, 20, 30 and 40, then above 40; a x12 hit gets
		// colMultC.
		if(hitMult<=5){tHitMult.color = colMultA;}
		else if(hitMult<=10){tHitMult.color = colMultB;}
		else if(hitMult<=20){tHitMult.color = colMultC;}
		else if(hitMult<=30){tHitMult.color = colMultD;}
		else if(hitMult<=40){tHitMult.color = colMultE;}
		else {tHitMult.color = colMultF;}

		startTime=Time.time;
		life=2f;
		started=true;
	}
	
	void Update(){
		if(started){
			// Alpha is life / 2, so it falls from 1 to 0 as life runs down from 2 s. It is set
			// before life is reduced, so the first frame is fully opaque.
			tHitValue.color = new Color(tHitValue.color.r,tHitValue.color.g,tHitValue.color.b,life/2);
			tHitMult.color = new Color(tHitMult.color.r,tHitMult.color.g,tHitMult.color.b,life/2);
			life-=(Time.time-startTime);
			startTime=Time.time;
			// After the first 0.2 s the text rises at 15 units per second unless setTextStatic was
			// called.
			if(life<=1.8f && !isStatic){
				this.gameObject.transform.position=this.gameObject.transform.position+this.gameObject.transform.up*Time.deltaTime*15;
			}
			if(life<=0){
				Destroy(this.gameObject);
			}
		}
	}
}
