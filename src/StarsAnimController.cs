/*
 * Destroys its own game object whenever DeleteOnFinishAnim is called.
 */
using UnityEngine;

public class StarsAnimController : MonoBehaviour {

	public void DeleteOnFinishAnim(){
		Destroy(gameObject);
	}
}
