/*
 * Spins a surprise pickup and exposes its type and amount. With RotacionX, the child object's x
 * angle is 360 times the curve value, where the timer loops from 0 to 1 s. Otherwise the whole
 * object turns about y at 0.7 turns per second, which is 252° per second.
 */
using UnityEngine;

public class SurpriseController : MonoBehaviour {

	#region Variables
	
	[SerializeField] private eSurpriseType _surpriseType;
	[SerializeField] private int _cantidad;
	[SerializeField] private bool RotacionX;
	[SerializeField] private AnimationCurve _curva;
	[SerializeField] private Transform _object;
	
	
	
	private Vector3 _rotation;
	
	private float _timer;

	
	#endregion
	
	#region Metodos
	
	// Use this for initialization
	void Start () {
		_timer = 0f;
		_rotation = transform.localEulerAngles;
		
	}
	
	// Update is called once per frame
	void Update () {
		_timer += Time.deltaTime;
		// Subtracting one second, rather than resetting to zero, keeps the leftover time so the
		// loop doesn't drift.
		if(_timer > 1f){
			_timer -= 1;
		}
		if(RotacionX){
			_object.localRotation = Quaternion.Euler(_rotation.x + (360*_curva.Evaluate(_timer)), _rotation.y, _rotation.z);
		}else{
			transform.Rotate(Vector3.up * (Time.deltaTime*0.7f) * 360);
		}
		
	}
	#endregion

	#region Propiedades
	
	
	public int Cantidad{
		get {
			return _cantidad;
		}
	}
	
	public eSurpriseType SurpriseType{
		get {
			return _surpriseType;
		}
		set {
			_surpriseType = value;
		}
	}
	#endregion

}
