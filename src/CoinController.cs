/*
 * Controls one coin. While the coin is active, it compares its position with the player's, and
 * once a magnet is on it flies toward the player while following the ground below or the ceiling
 * above it. The magnet comes from the game-wide magnet, or from the shoes power-up when the player
 * is in the same lane. When the coin touches the player, it reports the pickup to the game and
 * goes back to the pool. A coin more than 10 units behind the player also goes back to the pool.
 * The player reference is fetched again each frame until it exists.
 */
using UnityEngine;

public class CoinController : MonoBehaviour 
{
		[SerializeField]
		private LayerMask 	_layerObstacles;
		[SerializeField]
		private Transform 	_destello;
		
		private bool 		_magnet;
		private float 		_velocity;
				
		private Transform 	_player;
	
		private Game		_game;
		private PlayerController		_playerController;
	
		[SerializeField]
		private bool		_active = false;
	
		public bool	Active
		{
				get
				{
						return this._active;
				}
				set
				{
						this._active = value;
						// Turning the coin off also drops the magnet, so the coin is not already
						// attracted when it is turned on again.
						if(!this._active)
						{
								this._magnet = false;
						}
				}
		}
	
		void Start ()
		{
				this._game = Game.Instance;
			
				this._player = this._game.getPlayer().transform;
				if(this._player)
				{
						this._playerController = this._game.getPlayerController();
				}
			
				// Base speed example: a factor of 1.5 gives 30 units per second, before the magnet
				// multiplier below.
				this._velocity = 20*this._game.getRunSpeedFactor();
		}

		void Update () 
		{
				if(this._active)
				{
						if(!this._player)
						{
								this._player = this._game.getPlayer().transform;
								if(this._player)
								{
										this._playerController = this._game.getPlayerController();
								}
								return;
						}
						
						float distanceZ = this.transform.position.z - this._player.position.z;
						float distanceY = Mathf.Abs(this.transform.position.y - this._player.position.y);
						
						// The window runs from 4 units behind the player to 10 units ahead, within
						// 4 units vertically; a coin at z 108 with the player at 100 gives a
						// distanceZ of 8, which is inside.
						if(distanceZ < 10 && distanceZ > -4 && distanceY < 4)
						{
								if(this._magnet)
								{
										float raycastOfsetY = 1.0f;
										RaycastHit hit;
									
										Vector3 newPos = this._player.transform.position;
										// Once the player is within 1 unit of the coin in z, or
										// past it, the target keeps the coin's own z, so the coin
										// closes in only on x and y.
										if((this._player.transform.position.z + 1.0f) > this.transform.position.z)
										{
												newPos.z = this.transform.position.z;
										}

										// The coin first looks down 1 unit from a point 1 unit
										// above itself and eases onto the ground it finds. Failing
										// that, it looks up 2.5 units and eases to 2.5 units below
										// any ceiling. With neither, its height follows the
										// player.
										if(Physics.Raycast(new Ray(this.transform.position + Vector3.up, Vector3.down), out hit, raycastOfsetY, this._layerObstacles))
										{
												newPos.y = Mathf.Lerp(this.transform.position.y, hit.point.y, 5.0f*Time.deltaTime);
										}
										else
										{
												raycastOfsetY = 2.5f;
												if(Physics.Raycast(new Ray(this.transform.position, Vector3.up), out hit, raycastOfsetY, this._layerObstacles))
												{
														newPos.y = Mathf.Lerp(this.transform.position.y, hit.point.y - raycastOfsetY, 5.0f*Time.deltaTime);
												}
										}

										float velocity = 2.0f;
										if(this._playerController.CharacterState == eCharacterState.JetPackJumping)
										{
												velocity *= 2.0f;
										}
										// The step is the base speed times 2, or times 4 during a
										// jet-pack jump; a base speed of 30 gives 60 units per
										// second.
										transform.position = Vector3.MoveTowards(transform.position, 
										                                                newPos, 
										                                                this._velocity*velocity*Time.deltaTime);
								}
								else if(this._game.getMagnet())
								{
										// Only the flag is set in this frame; the movement starts
										// in the next frame.
										this._magnet = true;
								}
								else if(this._playerController.ShoesTimer > 0 && distanceZ < 3 && distanceY < 5)
								{
										// Shoes pull only coins less than 3 units ahead and less
										// than 1 unit away sideways.
										if(Mathf.Abs(this._player.position.x - this.transform.position.x) < 1.0f)
										{
												this._magnet = true;
										}
								}
						}
						else if(distanceZ < -10)
						{
								this.deActivate();
						}
				}
		}
	
		void OnTriggerEnter(Collider col)
		{
				if(col.tag == "Player")
				{
						this.Collide();
				}
		}
		
		public void Collide()
		{
				this._game.setCollectableCollided(ePowerUpType.coin, transform.position, this.gameObject);
				this.deActivate();
		}
		
		private void deActivate()
		{
				this._game.getCoinPool().deActivateCoin(this.gameObject);
		}
}
