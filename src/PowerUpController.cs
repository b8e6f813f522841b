/*
 * Drives a collectable on the track. It spins in place, shows its glow only within 100 units ahead
 * of the player, and reports itself to Game when the player touches it. A pogo pickup stays in
 * place and plays its animation; every other type is removed.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour {
		
	[SerializeField] public ePowerUpType PowerUpType;
	[SerializeField] private Animation _animation = null;
	[SerializeField] private Transform _surprisePoint;
	[SerializeField] private Transform _destello;
	[SerializeField] private bool _rotate = true;
	
	private Transform _player;
	
	public bool Rotate
	{
		set{ _rotate = value; }
		get{ return _rotate; }
	}
	
	public Transform SurprisePoint
	{
		get { return _surprisePoint; }
		set { _surprisePoint = value; }
	}

	void Start () {
		_player = Game.Instance.getPlayer().transform;
	}

	void Update () {
		
		if(!_player) 
		{					
			_player = Game.Instance.getPlayer().transform;
			return;
		}
		
		if(_rotate)
		{
			// Spins 250 degrees per second around y, while the glow turns 45 degrees per second
			// around z.
			transform.rotation = Quaternion.Euler(
			new Vector3(0, transform.rotation.eulerAngles.y + 250 * Time.deltaTime, 0));
			if(_destello)
			{
				_destello.gameObject.SetActive(_destello.position.z < _player.position.z+100);
				_destello.eulerAngles = Vector3.zero + Vector3.forward*(_destello.eulerAngles.z+45*Time.deltaTime);
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			Collide();
		}
	}
	
	public void Collide()
	{
		Game.Instance.setCollectableCollided(PowerUpType, transform.position, gameObject);
		if(PowerUpType == ePowerUpType.pogo)
		{
			_animation.Play();
		}
		else
		{
			// Deactivated first so it vanishes at once; Destroy itself waits until the end of the
			// frame.
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Hides the glow, then plays the named clip.
	/// </summary>
	public void AnimarCofre(string pName)
	{
		_destello.gameObject.SetActive(false);
		_animation.Play(pName);
	}
}
