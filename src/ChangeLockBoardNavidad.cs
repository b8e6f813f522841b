using UnityEngine;

[RequireComponent (typeof (ObjectScaler))]

public class ChangeLockBoardNavidad : MonoBehaviour
{

	#region atributos
	
	[SerializeField] SpriteRenderer lockDefauld;
	
	[SerializeField] Sprite ico_default;
	[SerializeField] Sprite ico_change;
	#endregion
	
	#region Metodos

	// Se ejecuta al iniciar el juego
	// Usamos el start para ver si la tabla se debe mostrar para ivernar
	void Start () {
		// Throws if the lock sprite object has no Animator.
		Animator anim = lockDefauld.gameObject.GetComponent<Animator>();
		ObjectScaler board = GetComponent<ObjectScaler>();
		
		// Boards 26 and 27 get the alternate animated lock icon; every other board gets the
		// default static one.
		if(board.BoardIndex == 27 || board.BoardIndex == 26)
		{
			lockDefauld.sprite = ico_change;
			anim.Play("animate");
		}
		else
		{
			lockDefauld.sprite = ico_default;
			anim.Play("notAnimate");
		}
		
	}
	#endregion
}
