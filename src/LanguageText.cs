using UnityEngine;

/// <summary>
/// Localizes a TextMesh in Awake: picks font and material by language, then loads the text for _id.
/// </summary>
public class LanguageText : MonoBehaviour {

	[SerializeField]
	string _id;
	[SerializeField]
	Material _russian3DTextMaterial;//El material para los textos en Ruso

	[SerializeField]
	float _sizeRuso; //incrementar o decrementar el tamaño de las letras

	string _lang;
	TextMesh _text;
	[SerializeField]
	int _charDivision;

	// Use this for initialization
	void Awake () {
		changeLanguage();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void changeLanguage(){
		_text = GetComponent<TextMesh>(); //Coge el componente text en la Awake
		_lang = BxAds.GetInstance().GetApplicationLanguaje(); //Coge el lenguage actual

		// The color is read before the material swap because assigning a new material would lose
		// the tint, and it is restored at the end.
		Color _TextMeshColor = _text.color; //Guarda el color de la TextMesh

		if(_lang=="ru"){ //Si es ruso
			_text.font = Game.Instance.getPrefabsList().RussianFont;
			_text.renderer.material = Game.Instance.getPrefabsList().Russian3DTextMaterial;
			
			// Only a positive _sizeRuso overrides the scale; zero keeps the scale set in the
			// scene.
			if(_sizeRuso>0){ //Si el size es mayor que cero, lo cambia
				transform.localScale = new Vector3(_sizeRuso,_sizeRuso,_sizeRuso);
			}
		}
		else{
			_text.renderer.material = Game.Instance.getPrefabsList().Normal3DTextMaterial;//Los textos en ingles
		} 
		
		if(_id!=string.Empty)
		{
			_text.text = BxAds.GetInstance().GetLanguageValue(_id);

			// A _charDivision of zero means no wrapping.
			if(_charDivision != 0){
				_text.text = Game.Instance.DividirTexto(_text.text,_charDivision);
			}
		} //Cambia el texto en funcion de la _id asociada
		
		_text.renderer.material.color = _TextMeshColor; //asigna el color que tenia guardado
	}
}
