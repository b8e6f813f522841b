/*
 * Draws an outline behind a TextMesh using eight child TextMesh copies created in Start. Each
 * LateUpdate copies the text and its settings onto every child and places it one screen-space
 * step, scaled by pixelSize, around the original, so the outline keeps the same pixel width at any
 * distance. Update writes _FontAlpha into the text's alpha, which LateUpdate then gives to the
 * outline color.
 */
using UnityEngine;

public class TextOutlineScript : MonoBehaviour {
	[SerializeField]
	int SortingOrder;

	private TextMesh textMesh;
	public float _FontAlpha = 1.0f;
	public float pixelSize = 1.0f;
	public Color outlineColor = Color.black;
	
	void Start () {
		textMesh = GetComponent<TextMesh>();
		MeshRenderer textMeshRenderer = GetComponent<MeshRenderer>();

		// A SortingOrder of 0 keeps the renderer's own sorting order.
		if (SortingOrder != 0) {
			textMeshRenderer.sortingOrder = SortingOrder;
		}
		
		for (int i = 0; i < 8; i++) {
			GameObject outline = new GameObject("outline", typeof(TextMesh));
			outline.transform.parent = transform;
			outline.transform.localScale = new Vector3(1, 1, 1);

			outline.layer = this.gameObject.layer;
			outline.renderer.enabled = this.renderer.enabled;

			MeshRenderer r = outline.GetComponent<MeshRenderer>();
			// Each outline gets its own copy of the main text's material.
			r.material = new Material(textMeshRenderer.material);
			r.castShadows = false;
			r.receiveShadows = false;

			r.sortingOrder = textMeshRenderer.sortingOrder;
		}
	}

	void Update(){
		//Cambiamos el alpha indirectamente, porque shaders y esas historias
		textMesh.color = new Color( textMesh.color.r, textMesh.color.g, textMesh.color.b,_FontAlpha);
	}
	
	void LateUpdate () {
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		outlineColor.a = textMesh.color.a;

		for (int i = 0; i < transform.childCount; i++) {
			TextMesh outline = transform.GetChild(i).GetComponent<TextMesh>();
			outline.color = outlineColor;
			outline.text = textMesh.text;
			outline.alignment = textMesh.alignment;
			outline.anchor = textMesh.anchor;
			outline.characterSize = textMesh.characterSize;
			outline.font = textMesh.font;
			outline.fontSize = textMesh.fontSize;
			outline.fontStyle = textMesh.fontStyle;
			outline.richText = textMesh.richText;
			outline.tabSize = textMesh.tabSize;
			outline.lineSpacing = textMesh.lineSpacing;
			outline.offsetZ = textMesh.offsetZ;

			Vector3 offset = GetOffset(i) * pixelSize;
			// Keeping the original's screen depth puts each copy at the same distance from the
			// camera, shifted by pixels only.
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPoint + offset);
			outline.transform.position = worldPoint;
		}
	}

	/// <summary>
	/// Maps i % 8 to the eight neighbouring directions clockwise from straight up; for example i =
	/// 3 gives (1, -1, 0), down and to the right.
	/// </summary>
	private Vector3 GetOffset( int i  ) {
		switch ( i % 8 ) {
		case 0:
			return new Vector3( 0  , 1  , 0 );
		case 1:
			return new Vector3( 1  , 1  , 0 );
		case 2:
			return new Vector3( 1  , 0  , 0 );
		case 3:
			return new Vector3( 1  , -1 , 0 );
		case 4:
			return new Vector3( 0  , -1 , 0 );
		case 5:
			return new Vector3( -1 , -1 , 0 );
		case 6:
			return new Vector3( -1 , 0  , 0 );
		case 7:
			return new Vector3( -1 , 1  , 0 );
		}
		return Vector3.zero;
	}
}
