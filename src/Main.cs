/*
 * Keeps one persistent Main: the first instance survives scene loads and sets the global time
 * scale, later copies destroy themselves, and Start pushes language, single-touch input and the
 * test flag into shared services.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	[SerializeField]
	private bool Reset;

	[SerializeField]
	protected bool _testVersion = false;

	void Awake()
	{
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad (this.gameObject);
			Initialize ();
		} else {
			UnityEngine.Object.Destroy (this.gameObject);
		}
	}

	void OnDestroy(){

		// Only the registered instance clears the slot, so a destroyed duplicate leaves the live
		// one in place.
		if(s_instance == this)
			s_instance = null;
	}

	void Initialize()
	{
		Time.timeScale = Common.cTimeScale;
	}

	// Use this for initialization
	void Start () {
		BxAds.GetInstance().SetApplicationLanguage( BxAds.GetInstance().GetApplicationLanguaje());
		Input.multiTouchEnabled = false;
		Configuration.Instance.TestVersion = _testVersion;
	}
	
	// Update is called once per frame
	void Update () {
	}

	static Main s_instance = null;

}
