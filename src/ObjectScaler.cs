using UnityEngine;

/// <summary>
/// Scales a shop preview by how far it is from the selection GUI root, and fades its children by
/// horizontal distance from the GUI camera.
/// </summary>
public class ObjectScaler : MonoBehaviour {
	[SerializeField]
	eCharacterType _characterType; //Solo si es un personaje y si no el parent es el gui de boards
	[SerializeField]
	int _index; // Solo si es un board y si no el parent el gui de personajes

	public eCharacterType CharacterType{
		get{ return _characterType;}
		set{ _characterType = value;}}
	public int BoardIndex{
		get{ return _index;}
		set{ _index = value;}}

	[SerializeField]
	bool boards;
	[SerializeField]
	bool _characters;
	[SerializeField]
	GameObject offerProducto; //ofertarPersonaje es el objecto del padre con las partículas
	
	public bool IsCharacter{
		get { return _characters;}}
	
	public GameObject OfferProducto{
		get { return offerProducto;}}
	
	//EScalacion de iconos (TODOS :D)
	[SerializeField]
	float _maxScale;
	[SerializeField]
	GameObject _iconSelect; //El circulo que tiene los VFX detras.
	[SerializeField]
	SpriteRenderer _iconButton; //El sprite que se ponen en el centro del circulo de los VFX según el producto
	
	public GameObject IconSelect{
		get {return _iconSelect;}}
	
	public void IconButton(Sprite sprite){
		_iconButton.sprite=sprite;}
	
	[Header("Only Table")]
	[SerializeField]
	SpriteRenderer _glowBoard;

	public void GlowBoard(Sprite sprite){
		_glowBoard.sprite=sprite;}

	[SerializeField]
	GameObject _iconLock;

	public GameObject IconLock{
		get { return _iconLock;}}

	//UTILedades
	Vector3 MAX_SCALE;
	Vector3 MIN_SCALE;
	Camera _camera;
	Color glowColor;

	GuiCharacterSelection guicharacters;
	GuiBoardSelection guiboards;

	Transform _guiParent;

	// Use this for initialization
	void Start () 
	{
		// Scales are compared by vector magnitude, so MAX and MIN are uniform vectors.
		MAX_SCALE = new Vector3(_maxScale,_maxScale,_maxScale);
		MIN_SCALE = new Vector3(0.7f,0.7f,0.7f);
		
		//Round - Coger la camara, de la forma mas estúpida posible...
		foreach(Camera cam in Camera.allCameras)
		{
			// The camera is found by its exact name "Gui Camera".
			if(cam.name == "Gui Camera")
				_camera = cam;
		}
		
		if(_glowBoard!=null)
			glowColor = _glowBoard.color;

		// Exactly one of _characters or boards is expected; with neither, _guiParent stays null
		// and Update fails.
		if(_characters)
		{

			guicharacters = transform.root.GetComponent<GuiCharacterSelection>();
			_guiParent = guicharacters.transform;
		}
		else if(boards)
		{
			guiboards = transform.root.GetComponent<GuiBoardSelection>();
			_guiParent = guiboards.transform;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Round - Calculamos la escala en base a la distancia que tenemos del personaje
		//		  a la posicion del personaje detras de la cortina (use these values....)
		float delta = Vector3.Distance(transform.position, _guiParent.position);
		
		// Scale is 1.5 minus the distance gap, clamped at 1.5, e.g. a 0.4 gap gives 1.1 and a gap
		// of 2 gives 0.
		if(delta > 1.5f)
			delta = 1.5f;	
		delta = 1.5f - delta;
		Vector3 scale = new Vector3(delta, delta, delta);
		
		//Aplicamos brillo a la base del board.
		if(_glowBoard!=null)
			_glowBoard.color = new Color(glowColor.r, glowColor.g, glowColor.b, scale.x);
		
		//Cutrez de bloqueo de escala
		if(scale.magnitude > MAX_SCALE.magnitude)
		scale = MAX_SCALE;
		
		// Within 0.1 of max scale per axis the item counts as centered and the GUI is asked to
		// create the dragged item; this runs every frame it stays there.
		if(scale.magnitude > (MAX_SCALE - Vector3.one * 0.1f).magnitude)
		{
			if(_characters)
			{
				//Instanciamos el personaje aqui y a darle, no sirven los gameobject.name jamas...
				guicharacters.createCharacterInDrag(_characterType);	
			}
			else if(boards)
			{
				guiboards.createBoardInDrag(_index);
			}
		}
		if(scale.magnitude < MIN_SCALE.magnitude)
			scale = MIN_SCALE;
	
		//Aplicamos escala
		transform.localScale = scale;
		
		//Round - Ahora con los hijos, por si acaso en el futuro el mesh del board necesita secuenciar + o  
		//		  simplemente queremos cambiar la textura/color etc.....
		foreach(Transform child in transform)
		{
			//Cogemos el color
			Color childColor = child.renderer.material.color;
			
			//Actualizamos el valor del alfa/transparency
			float distanceX = Mathf.Abs(_camera.transform.position.x - transform.position.x);
			
			// Children are opaque within 3 units horizontally of the camera, fade linearly up to
			// 4, e.g. 3.25 gives alpha 0.75, and are hidden beyond.
			if(distanceX < 3)
				childColor.a = 1;
			else if(distanceX < 4)
				childColor.a = 4 - distanceX;
			else
				childColor.a = 0;
			
			//Aplicamos transparencia
			child.renderer.material.color = childColor;
		}
	}
}
