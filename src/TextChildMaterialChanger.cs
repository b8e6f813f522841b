using UnityEngine;

/// <summary>
/// Applies the language text material to every TextMesh in the hierarchy that has no LanguageText,
/// which handles its own.
/// </summary>
public class TextChildMaterialChanger : MonoBehaviour {

	// Use this for initialization

	void Start () {
		changeChildMaterial(transform); //llama a la funcion para recorrer la herencia
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void changeChildMaterial(Transform pT){
		TextMesh _text = pT.GetComponent<TextMesh>(); //obtiene el textMesh del objeto

		if(_text!=null){  //si hay un textMesh
			if(pT.GetComponent<LanguageText>()==null){ //Y NO ES UN LANGUAGE TEXT
				// The color is saved first because the material swap would otherwise replace it.
				Color _TextMeshColor = _text.color; //Guarda el color de la TextMesh
				
				if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){ //Si es ruso
					_text.renderer.material = Game.Instance.getPrefabsList().Russian3DTextMaterial; //Cambia el Material el de ruso
				}
				else{
					_text.renderer.material = Game.Instance.getPrefabsList().Normal3DTextMaterial; 
				}
				_text.renderer.material.color = _TextMeshColor; //Asigna el color recogido
			} //De lo contrario no se hace nada
		} 

		// Recurses depth-first through all descendants, including the children of skipped nodes.
		foreach(Transform child in pT){ //y vuelve a llamar a esta funcion con el child, para ver si ese child tiene mas hijos
			changeChildMaterial(child);
		}
	}

}
