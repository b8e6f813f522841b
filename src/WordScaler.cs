/*
 * Shrinks a TextMesh's character size when its text gets longer than the text it had at Awake.
 */
using UnityEngine;

public class WordScaler : MonoBehaviour {

	TextMesh myTextMesh;
	float defaultCharacterSize;
	string defaultText;

	[SerializeField]
	float m_factor;

	// Use this for initialization
	void Awake () {
		myTextMesh = gameObject.GetComponent<TextMesh>();
		if (myTextMesh == null) {
			Debug.LogError("Este gameobject no tiene Textmesh !");        
		} else {
			defaultCharacterSize = myTextMesh.characterSize;
			defaultText = myTextMesh.text;               
		}
	}

	public void ResizeText(string newText){
		float characterSize = defaultCharacterSize;

		if (newText.Length > defaultText.Length) {
			// Size scales by default length over new length, times m_factor; for example default 4
			// characters, new 8, factor 1.2 gives 4/8*1.2 = 0.6 of the default size.
			characterSize = defaultCharacterSize*((float)defaultText.Length/(float)newText.Length*m_factor);
		} else {
			characterSize = defaultCharacterSize;
		}
		myTextMesh.text = newText;            
		myTextMesh.characterSize = characterSize;

	}

}
