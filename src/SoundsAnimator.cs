/*
 * Forwards each public call to the method of the same name on Game.Instance.Sounds, so anything
 * holding only this component can trigger those sounds.
 */
using UnityEngine;

public class SoundsAnimator : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void PlayJaula(){
		Game.Instance.Sounds.PlayJaula ();
	}

	public void PlayGolpePechoIntro(){
		Game.Instance.Sounds.PlayGolpePechoIntro ();
	}

	public void PlayGolpePechoAtrapa(){
		Game.Instance.Sounds.PlayGolpePechoAtrapa ();
	}

	public void PlayCharacterPaso(){
		Game.Instance.Sounds.PlayCharacterPaso ();
	}

	public void PlayCharacterPasoShoes(){
		Game.Instance.Sounds.PlayCharacterPasoShoes ();
	}
}
