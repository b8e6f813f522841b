/*
 * Counts the round's coins up to their multiplied value on the game-over screen. Awake records the
 * coin count. Start places the panel nine units in front of "Gui Camera", parents it to the
 * GuiGameOver object and computes the target. startCount, reached through GuiDoubleCoinsConnect on
 * a child, runs the count-up coroutine, which finally asks GuiGameOver to refresh its texts.
 */
using UnityEngine;
using System.Collections;

public class GuiDoubleCoins : MonoBehaviour {

	[SerializeField] LayerMask _layer;
	
	[SerializeField] private TextMesh text_coins;
	[SerializeField] private Animator animatorDoubleCoins;

	int coinsOriginal;
	int coinsDouble;

	private Camera _camera;

	void Awake(){
		coinsOriginal = Game.Instance.getCoinsCount();
	}

	// Use this for initialization
	void Start () {
		
		foreach (Camera cam in Camera.allCameras){
			if(cam.name =="Gui Camera")
				_camera = cam;
		}

		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z + 9);

		transform.parent = GameObject.FindObjectOfType<GuiGameOver>().gameObject.transform;

		if( Game.Instance.getCoinsCount() > 0){
			// With no coins, coinsDouble stays 0, so a later count-up goes from 0 to 0.
			coinsDouble = coinsOriginal * Game.Instance.getRewardMultiplerCoins;
			text_coins.text = coinsOriginal.ToString();
		}else {
			text_coins.text = Game.Instance.getCoinsCount().ToString();
		}


	}

	string GetPointLanguage(int value){
		string result = value.ToString();
		
		if(BxAds.GetInstance().GetApplicationLanguaje() == "es"){
			result =  value.ToString("#,#").Replace(",",".");
		} else if(BxAds.GetInstance().GetApplicationLanguaje() == "en"){
			result = value.ToString("#,#");
		} else if(BxAds.GetInstance().GetApplicationLanguaje() == "ru"){
			result = value.ToString("#,#").Replace(",",".");
		}else if(BxAds.GetInstance().GetApplicationLanguaje() == "pt"){
			result = value.ToString("#,#").Replace(",",".");
		} else {
			result = value.ToString("#,#");
		}
		
		return result;
	}

	private IEnumerator UpdateCoins(){
		float lerp = 0;
		while(lerp < 1) {
			int coins = Mathf.RoundToInt(Mathf.Lerp(coinsOriginal,coinsDouble,lerp));
			text_coins.text = GetPointLanguage(coins);
			
			if(coinsOriginal > 99){
				// Totals above 99 take about two seconds to count and smaller ones about one. For
				// example, with 50 doubling to 100, lerp 0.5 shows 75.
				lerp = Mathf.Clamp01(lerp + Time.deltaTime*0.5f);
			} else {
				lerp = Mathf.Clamp01(lerp + Time.deltaTime);
			}
			
			if(lerp > 0.94f){
				animatorDoubleCoins.Play("Animate");
			}
			yield return new WaitForEndOfFrame();
		}

		// Set again after the loop so the final text is the exact target, since the last frame
		// inside the loop showed a value with lerp below 1.
		text_coins.text = GetPointLanguage(coinsDouble);
		
		GameObject.FindObjectOfType<GuiGameOver>().SetTexts();
	}

	public void startCount(){
		StartCoroutine(UpdateCoins());
	}

}
