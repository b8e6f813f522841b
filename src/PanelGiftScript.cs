using UnityEngine;

public class PanelGiftScript : MonoBehaviour {

	[SerializeField] private GameObject activeframe;
	[SerializeField] private SpriteRenderer icon;
	[SerializeField] private TextMesh text;
	
	/// <summary>
	/// Shows the item as unavailable: the colored cover on, icon at half alpha, text at 0.7 alpha.
	/// </summary>
	public void SetInactive()
	{
		activeframe.SetActive(true); //activo el cubrimientos de colores
		icon.color = new Color(1f,1f,1f, 0.5f); //alpha del icono
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0.7f); //alpha del texto
	}
}
