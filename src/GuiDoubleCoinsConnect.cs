using UnityEngine;

public class GuiDoubleCoinsConnect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called from the parent's animation; the parent must hold a GuiDoubleCoins component.
	/// </summary>
	public void Startcount(){
		transform.parent.GetComponent<GuiDoubleCoins>().startCount();
	}

}
