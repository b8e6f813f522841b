using UnityEngine;

public class PlayerBoards : MonoBehaviour
{

	#region atributos
	
	[SerializeField]
	GameObject[] _boards;
	
	
	#endregion

	#region Metodos
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// Returns the last board with this type, or null when none matches; every entry needs a
	/// BoardController.
	/// </summary>
	public GameObject getBoard(eBoardType _boardType){
		GameObject board = null;
		for (int i = 0; i < _boards.Length; i++) {
			if (_boards[i].GetComponent<BoardController>()._boardType == _boardType) {
				board = _boards[i];
			}
		}
		return board;
	}
	
	#endregion
}
