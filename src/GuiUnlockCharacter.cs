/*
 * Shows the character-unlocked screen in front of the GUI camera. It spawns the configured player
 * model as a child, scales it, moves it to layer 8, plays its reward animation and fills three
 * localized texts. Each frame it reads touches, and a tap counts only when the raycasts at press
 * and at release hit the same object on the button layer. Tapping the play button switches to the
 * character-selection screen, and Escape destroys the screen and returns to the main menu.
 */
using UnityEngine;

public class GuiUnlockCharacter : MonoBehaviour {

	[SerializeField]
	private LayerMask 		_layer;

	[SerializeField]
	private GameObject		btn_play;

	[SerializeField]
	private TextMesh		_text1;

	[SerializeField]
	private TextMesh		_text2;

	[SerializeField]
	private TextMesh		_textBtn;

	private Camera			_camera;
	
	private GameObject		_player;
	private GameObject		_buttonBeganPressed;
	
	// Use this for initialization
	void Start () 
	{
			SetFontToTexts();
				foreach(Camera cam in Camera.allCameras)
				{
						// Requires a camera with this name; the last match wins. With none, the
						// positioning on the next line throws.
						if(cam.name == "Gui Camera")
						{
								this._camera = cam;
						}
				}
				transform.position = new Vector3(this._camera.transform.position.x, this._camera.transform.position.y, this._camera.transform.position.z + 10);
				// The model is placed 1.25 units below this object and 5 units toward the camera,
				// with a yaw of 186 degrees and an 8-degree tilt.
				this._player = (GameObject)Instantiate(Game.Instance.getPrefabsList().getPlayer(Configuration.Instance.getCharacterType()), transform.position - Vector3.up * 1.25f - Vector3.forward * 5.0f, Quaternion.Euler(8.0f, 186.0f, 0.0f));
				
				this._player.transform.parent = this.transform;
				// Instantiated objects carry the "(Clone)" suffix, so this check matches that one
				// prefab's instance, which gets a scale of 2.5 while every other model gets 3.43.
				if(!this._player.name.Equals("Player9(Clone)"))
				{
						this._player.transform.localScale = new Vector3(3.43f, 3.43f, 3.43f);
				}
				else
				{
						this._player.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				}
				
				// The layer is set on every descendant as well, since a child does not take its
				// parent's layer.
				this.SetLayerRecursively(this._player, 8);
				this._player.GetComponent<PlayerController>().setAnimate(eCharacterState.Reward);

				this.SetTexts();
	}

	private void SetTexts()
	{
			this._text1.text		= BxAds.GetInstance().GetLanguageValue("youunlock1_text");
			this._text2.text		= BxAds.GetInstance().GetLanguageValue("youunlock2_text");
			this._textBtn.text		= BxAds.GetInstance().GetLanguageValue("taptocontinue_text");
	}
	// Update is called once per frame
	void Update () 
	{
			this.leerTouch();
	}
	
	private void leerTouch()
	{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
					Destroy(this.gameObject);
					// The screen is destroyed before the main menu opens, but Destroy is deferred,
					// so the touch loop below still runs in this frame.
					Game.Instance.setMainMenu();
			}

			
			foreach(Touch t in Input.touches)
			{
					Vector3 touch = Vector3.zero;
					touch.x = t.position.x;
					touch.y = t.position.y;
			
					// Within one touch only one phase applies per frame. Across touches, an Ended
					// is compared against the press recorded before this frame's Began touches
					// overwrite it.
					if(t.phase == TouchPhase.Ended)
					{
							this.OnPointerEnded(touch);
					}
					if(t.phase == TouchPhase.Began)
					{
							this.OnPointerBegan(touch);
					}
			}
	}
	
	private void OnPointerBegan(Vector3 position)
	{
			RaycastHit hit;
			hit = new RaycastHit();
			// Cleared on every press, so a press that misses cannot pair with a button from an
			// earlier touch.
			this._buttonBeganPressed = null;
			
			// The hit test is limited to 20 units and to objects in the _layer mask.
			if (Physics.Raycast(this._camera.ScreenPointToRay(position), out hit, 20f, this._layer))
			{
					this._buttonBeganPressed = hit.transform.gameObject;
			}
	}
	
	private void OnPointerEnded(Vector3 position)
	{
			RaycastHit hit;
			hit = new RaycastHit();
			
			if (Physics.Raycast(this._camera.ScreenPointToRay(position), out hit, 20f, this._layer))
			{
					GameObject buttonPressed = hit.transform.gameObject;
					// If the press lands on the button and the release lands elsewhere, nothing
					// happens.
					if(buttonPressed == this._buttonBeganPressed)
					{
							if(buttonPressed == this.btn_play)
							{
									this.Play();
							}
					}
			}
	}
	
	private void SetLayerRecursively( GameObject obj, int newLayer )
	{
			obj.layer = newLayer;
			foreach ( Transform child in obj.transform )
			{
					// The recursion goes as deep as the model's hierarchy.
					SetLayerRecursively( child.gameObject, newLayer );
			}
	}
	
	private void Play()
	{
			Game.Instance.changeGui ("GuiCharacterSelection");
	}
	private void SetFontToTexts()
	{
			if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
			{
					this._text1.font = Game.Instance.getPrefabsList().RussianFont;
					this._text2.font = Game.Instance.getPrefabsList().RussianFont;
					this._textBtn.font = Game.Instance.getPrefabsList().RussianFont;

					this._text1.renderer.material= Game.Instance.getPrefabsList().RussianFont.material;
					this._text2.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
					this._textBtn.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			}
			else
			{
					this._text1.font = Game.Instance.getPrefabsList().NormalFont;
					this._text2.font = Game.Instance.getPrefabsList().NormalFont;
					this._textBtn.font = Game.Instance.getPrefabsList().NormalFont;
					
					this._text1.renderer.material= Game.Instance.getPrefabsList().NormalFont.material;
					this._text2.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
					this._textBtn.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			}
	}
}
