/*
 * Shows tutorial prompts in front of the GUI camera. Each state passed to NextState plays an
 * animation clip and fills the three text meshes with localized strings. The finish state records
 * the tutorial as done in configuration, removes this object and puts the game into play. Start
 * first chooses the font and material for the texts by application language, then places the
 * object 10 units in front of the camera named "Gui Camera".
 */
using UnityEngine;

public class GuiTutorial : MonoBehaviour
{
		[SerializeField]
		private GameObject		_flecha;
		
		[SerializeField]
		private TextMesh		_textUp;
		
		[SerializeField]
		private TextMesh		_textDown;
		
		[SerializeField]
		private TextMesh		_TextMid;
	
		[SerializeField]
		private AnimationClip	_jump;
	
		[SerializeField]
		private AnimationClip	_crouch;
	
		[SerializeField]
		private AnimationClip	_turnleft;
	
		[SerializeField]
		private AnimationClip	_turnright;
	
		[SerializeField]
		private AnimationClip	_dobletap;
	
		private eTutorialState	_state;
	
		private Camera			_camera;
	
		public eTutorialState	State
		{
				get
				{
						return _state;
				}
				set
				{
						this._state = value;
				}
		}

		// Use this for initialization
		void Start ()
		{
				SetFontToTexts();

				foreach(Camera cam in Camera.allCameras)
				{
						// If several cameras carry this name, the last one found wins. With none,
						// _camera stays null and the positioning below throws.
						if(cam.name == "Gui Camera")
						{
								this._camera = cam;
						}
				}
			
				// The offset is along world z, not along the camera's view direction.
				transform.position = new Vector3(this._camera.transform.position.x,
				                                 this._camera.transform.position.y,
				                                 this._camera.transform.position.z + 10);
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
		public void NextState(eTutorialState pState)
		{
				// Callers can move to any state in any order; nothing here checks the sequence.
				this.PlayAnimation(pState);
		}
		private void PlayAnimation(eTutorialState pState)
		{
				this._state = pState;
				// The jump, crouch and turn states use only the middle text, while the double-tap
				// state splits its prompt across the upper and lower texts.
				switch (pState) 
				{
						case eTutorialState.jump:
						{
								this.animation.Play (this._jump.name);
								this._TextMid.text = BxAds.GetInstance().GetLanguageValue("tutorialup_text");
								this._textUp.text = string.Empty;
								this._textDown.text = string.Empty;
								break;
						}
						case eTutorialState.crouch:
						{
								this.animation.Play (this._crouch.name);
								this._TextMid.text = BxAds.GetInstance().GetLanguageValue("tutorialdown_text");
								this._textUp.text = string.Empty;
								this._textDown.text = string.Empty;
								break;
						}
						case eTutorialState.turnleft:
						{
								this.animation.Play (this._turnleft.name);
								this._TextMid.text = BxAds.GetInstance().GetLanguageValue("tutorialleft_text");
								this._textUp.text = string.Empty;
								this._textDown.text = string.Empty;
								break;
						}
						case eTutorialState.turnright:
						{
								this.animation.Play (this._turnright.name);
								this._TextMid.text = BxAds.GetInstance().GetLanguageValue("tutorialright_text");
								this._textUp.text = string.Empty;
								this._textDown.text = string.Empty;
								break;
						}
						case eTutorialState.dobletap:
						{
								this.animation.Play (this._dobletap.name);
								// From the double-tap state on, the arrow is hidden, and the
								// earlier states never show it again.
								this._flecha.SetActive(false);
								this._TextMid.text = string.Empty;
								this._textUp.text = BxAds.GetInstance().GetLanguageValue("tutorialtap1_text");
								this._textDown.text = BxAds.GetInstance().GetLanguageValue("tutorialtap2_text");
								break;
						}
						case eTutorialState.ready:
						{
								// The ready state reuses the double-tap clip, with its own
								// finishing text.
								this.animation.Play(this._dobletap.name);
								this._flecha.SetActive(false);
								this._TextMid.text = BxAds.GetInstance().GetLanguageValue("tutorialfinish_text");
								this._textUp.text = string.Empty;
								this._textDown.text = string.Empty;
								break;
						}
						case eTutorialState.finish:
						{
								// Destroy is deferred to the end of the frame, so the state change
								// on the following line still runs.
								Configuration.Instance.setTutorialFinished();
								Destroy(this.gameObject);
								Game.Instance.GameState = eGameState.play;
								break;
						}
				}
		}

		private void SetFontToTexts()
		{
				// The language code "ru" selects the Russian font, and every other code gets the
				// normal font. Each text gets the font and also its renderer's material, because a
				// TextMesh draws with its renderer's material.
				if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
				{
						this._textUp.font = Game.Instance.getPrefabsList().RussianFont;
						this._textDown.font = Game.Instance.getPrefabsList().RussianFont;
						this._TextMid.font = Game.Instance.getPrefabsList().RussianFont;
						
						this._textUp.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
						this._textDown.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
						this._TextMid.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				}
				else
				{
						this._textUp.font = Game.Instance.getPrefabsList().NormalFont;
						this._textDown.font = Game.Instance.getPrefabsList().NormalFont;
						this._TextMid.font = Game.Instance.getPrefabsList().NormalFont;
						
						this._textUp.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
						this._textDown.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
						this._TextMid.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				}
		}
}
