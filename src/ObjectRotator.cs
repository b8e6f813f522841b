using UnityEngine;

/// <summary>
/// Lets the player drag to spin the object around a pivot that is created at runtime under the same
/// parent.
/// </summary>
public class ObjectRotator : MonoBehaviour 
{
	[SerializeField]
	float _Sensitivity = 0.4f;
	Vector3 _MouseReference;
	Vector3 _MouseOffset;
	Vector3 _Rotation;
	bool _IsRotating;
	GameObject _pivot;

	// Use this for initialization
	void Start () 
	{
		_Rotation = Vector3.zero;
		
		//Creamos el puto pivote
		_pivot = new GameObject();
		
		//Lo situamos donde esta el padre
		_pivot.transform.parent = this.transform.parent;
		// The pivot sits at a fixed local offset from the parent and copies this object's local
		// angles, so reparenting keeps the object's orientation.
		_pivot.transform.localPosition = new Vector3(0f, -0.39f, -4.57f);
		_pivot.transform.localEulerAngles = this.transform.localEulerAngles;
		
		//Hacemos que el padre del edifico sea el pivote :D
		this.transform.parent = _pivot.transform;
	}

	void Update () 
	{
	}

	/// <summary>
	/// Each physics step turns the pivot about its up axis by the horizontal mouse movement since
	/// the last step, e.g. 10 px at 0.4 sensitivity gives -4 degrees.
	/// </summary>
	void FixedUpdate()
	{
		Debug.DrawRay(_pivot.transform.position, _pivot.transform.up, Color.blue);
		//Si estamos rotando
		if (_IsRotating)
		{
			//Obtenemos la posicion del raton
			_MouseOffset = Input.mousePosition - _MouseReference;
			
			//Convertimos la posicion de la pantalla en grados en el espacio 3D
			//.x = Y @ .y = X (El eje de rotacion - hacia donde apunta el objeto - )
			_Rotation.y = -_MouseOffset.x * _Sensitivity;			
			
			//Aplicamos la rotacion al objeto
			_pivot.transform.localEulerAngles += _Rotation.y * Vector3.up;
			
			//Actualizamos la posicion del raton
			_MouseReference = Input.mousePosition;
		}
	}

	void OnMouseDown()
	{
		_IsRotating = true;
		_MouseReference = Input.mousePosition;
	}
	
	void OnMouseUp()
	{
		_IsRotating = false;
	}

	/// <summary>
	/// The pivot is created by this script and outlives it unless it is destroyed here.
	/// </summary>
	void OnDestroy(){
		Destroy(_pivot);
	}
}
