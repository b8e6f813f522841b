/*
 * Backs one row of a ranking display: the rank, name and score setters write their strings
 * straight into TextMesh labels, while the user ID, picture renderer and Updated flag are only
 * stored for other code to read back.
 */
using UnityEngine;

public class FBRankingItem : MonoBehaviour
{
	[SerializeField]
	private TextMesh _textPuesto;

	private string _userID;

	[SerializeField]
	private TextMesh _textNombre;

	[SerializeField]
	private TextMesh _textScore;

	[SerializeField]
	private SpriteRenderer _picture;

	public string UserID
	{
		get
		{
			return this._userID;
		}
		set
		{
			this._userID = value;
		}
	}

	/// <summary>
	/// The three label properties are write-only, and the text lives only in the TextMesh, so it
	/// cannot be read back through them.
	/// </summary>
	public string Puesto
	{
		set
		{
			this._textPuesto.text = value;
		}
	}

	public string Nombre
	{
		set
		{
			this._textNombre.text = value;
		}
	}

	public string Score
	{
		set
		{
			this._textScore.text = value;
		}
	}

	public SpriteRenderer Picture
	{
		get
		{
			return this._picture;
		}
		set
		{
			this._picture = value;
		}
	}

	/// <summary>
	/// Nothing in this class sets or reads this flag.
	/// </summary>
	public bool Updated
	{
		get;
		set;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
	}
}
