/*
 * Shows a popup that buys the "keys" product for 500 through MyStore and counts the purchases that
 * succeed while it is open. Taps act on release only, with no press-and-release matching. All
 * input is ignored while a GuiNoCoins clone exists; a failed purchase spawns that clone, which
 * blocks this popup until it is gone.
 */
using UnityEngine;

public class GuiRubyPurchase : MonoBehaviour
{
	
	[SerializeField]private LayerMask _layer;
	[SerializeField]private GameObject btn_buy;
	[SerializeField]private GameObject btn_close;
	[SerializeField]private GameObject cocarda;
	[SerializeField]private TextMesh text_price;
	[SerializeField]private TextMesh text_rubyQuantity;
	[SerializeField]private TextMesh text_rubyTittle;
	
	private Camera _camera;
	/// <summary>
	/// Purchases completed since this popup opened; it starts at zero, so the badge stays hidden
	/// until the first success.
	/// </summary>
	private int purchasedCounter;
		
	void Start ()
	{
		SetFontToTexts();
		foreach (Camera c in Camera.allCameras) {
			if(c.name=="Gui Camera")
			{
				_camera = c;				
			}
		}
		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z+10f);
		SetTexts();
	}
	
	void Update ()
	{
		leerTouch();
	}
	
	private void SetTexts()
	{
		// The price shown is fixed to match the 500 passed to BuyProduct; 500f prints as "500".
		text_price.text = 500f.ToString();
		
		if(!Configuration.Instance.TestVersion)
		{
			text_rubyTittle.text = BxAds.GetInstance().GetLanguageValue("ruby_text");
		}
		
		// GetPointLanguage would print nothing for zero, so the quantity is blanked and the badge
		// hidden instead.
		if(purchasedCounter>0)
		{
			text_rubyQuantity.text = GetPointLanguage(purchasedCounter);
			cocarda.SetActive(true);
		}
		else
		{
			text_rubyQuantity.text = string.Empty;
			cocarda.SetActive(false);
		}
	}
	
	private string GetPointLanguage(int value)
	{
		string result=value.ToString();
		if(BxAds.GetInstance().GetApplicationLanguaje()=="es"){result = value.ToString("#,#").Replace(",", ".");}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="en"){result = value.ToString("#,#");}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){result = value.ToString("#,#").Replace(",", ".");}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="pt"){result = value.ToString("#,#").Replace(",", ".");}
		else {result = value.ToString("#,#");}
		return result;
	}
	
	private void leerTouch()
	{
			
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// While the not-enough-coins popup exists, Escape is left to it and this popup stays
			// open.
			if(GameObject.Find("GuiNoCoins(Clone)")==null){Destroy(this.gameObject);}
		}
		// iterate over the touches
		foreach (Touch touch in Input.touches)
		{
			
			// calculate new end point
			Vector3 pointer = Vector3.zero;
			pointer.x = touch.position.x;
			pointer.y = touch.position.y;

			
			// determine the phase of the touch
			if (touch.phase == TouchPhase.Ended) 
			{
				OnPointerEnded(pointer);
			} 
		}
	}
	
	void OnPointerEnded(Vector3 pointer)
	{
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(_camera.ScreenPointToRay(pointer),out hit, 20, _layer.value ) && GameObject.Find("GuiNoCoins(Clone)")==null)
		{
			GameObject go = hit.transform.gameObject;
			
			if(go == btn_buy)
			{
				BuyRuby();
			}
			if(go == btn_close)
			{
				Destroy(this.gameObject);
			}
			
		}
	}
	
	private void BuyRuby()
	{
		// The callbacks update this popup; the menu and store refreshes below run right after the
		// request is issued, not from the callbacks.
		MyStore.Instance.BuyProduct("keys", 500f,BuyRubySuccess,BuyRubyFail);
		
		GameObject guiMenu = GameObject.Find("GuiMainMenu(Clone)");
		GameObject guiStore = GameObject.Find("GuiStore(Clone)");
		if(guiMenu!=null){guiMenu.SendMessage("SetTexts");}
		if(guiStore!=null){guiStore.SendMessage("SetTexts");}
		
	}
	
	private void BuyRubySuccess(Market.ITransaction transaction)
	{
		Debug.Log("BuyRubySuccess(): " + transaction.Product.Name);
		purchasedCounter+=1;
		SetTexts();
	}
	
	private void BuyRubyFail(Market.ITransaction transaction)
	{
		// Spawns the not-enough-coins popup at the GUI camera's position; its presence then blocks
		// input here.
		Instantiate(Game.Instance.getPrefabsList().getGui("GuiNoCoins"),_camera.transform.position,Quaternion.identity);
	}
	
	
	
	
	private void SetFontToTexts()
	{
		if(BxAds.GetInstance().GetApplicationLanguaje()=="ru")
		{
			text_price.font = Game.Instance.getPrefabsList().RussianFont;
			text_rubyQuantity.font = Game.Instance.getPrefabsList().RussianFont;
			text_rubyTittle.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_rubyQuantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_rubyTittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;	
		}
		else
		{
			text_price.font = Game.Instance.getPrefabsList().NormalFont;
			text_rubyQuantity.font = Game.Instance.getPrefabsList().NormalFont;
			text_rubyTittle.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_rubyQuantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_rubyTittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;	
		}
	}
}
