/*
 * Keeps the game's prefabs, fonts and text materials, assigned in the Inspector, on one object
 * that survives scene loads and hands them out by type or name. Lookups for players, boards,
 * power-ups and surprises scan their arrays by a controller's type field. The GUI lookup matches
 * on the object's name. Street and obstacle lists can be emptied and refilled at runtime, and
 * their getters pick a random matching prefab. Every prefab in a scanned collection must carry the
 * controller its lookup reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * This class will contain arrays of prefabs of the main elements of the game
 */
public class PrefabsList : MonoBehaviour
{

    [SerializeField]
    private string _streetPath;
    [SerializeField]
    private string _obstaclesPath;
    [SerializeField]
    private List<GameObject> Street;
    [SerializeField]
    private GameObject[] Player;
    [SerializeField]
    private GameObject[] Boards;
    [SerializeField]
    private GameObject[] Gui;
    [SerializeField]
    private List<GameObject> ObstaclesComplejos;
	[SerializeField]
	private GameObject[] PowerUps;
	[SerializeField]
	private GameObject Coin;
	[SerializeField]
	private GameObject _destelloCoinCollected;
    [SerializeField]
    private GameObject Guard;
    [SerializeField]
    private GameObject _jaula;
    [SerializeField]
    private GameObject[] Surprises;

    [SerializeField]
    [Header("Fonts")]
    private Font _NormalFont;
    [SerializeField]
    private Font _RussianFont;
    [SerializeField]
    private Material _Normal3DTextMaterial;
    [SerializeField]
    private Material _Russian3DTextMaterial;
    

    [SerializeField]
    [Header("TEST")]
    private GameObject _CoinTest;


    public string StreetPath
    {
        get { return _streetPath; }
        set { _streetPath = value; }
    }

    public string ObstaclesPath
    {
        get { return _obstaclesPath; }
        set { _obstaclesPath = value; }
    }

    public GameObject DestelloCoinCollected
    {
        get { return _destelloCoinCollected; }
    }

    public GameObject Jaula
    {
        get { return _jaula; }
    }
    public Font NormalFont
    {
        get { return _NormalFont; }
        set { _NormalFont = value; }
    }
    public Font RussianFont
    {
        get { return _RussianFont; }
        set { _RussianFont = value; }
    }
    public Material Normal3DTextMaterial
    {
        get { return _Normal3DTextMaterial; }
    }
    public Material Russian3DTextMaterial
    {
        get { return _Russian3DTextMaterial; }
    }
    

    // Use this for initialization
    void Start()
    {
        // Keeps this object, and so every reference it holds, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject getPlayer(eCharacterType pType)
    {
        // The loop does not stop at a match, so when several prefabs share a type the last one
        // wins; null means no match.
        GameObject objeto = null;
        foreach (GameObject g in Player)
        {
            if (g.GetComponent<PlayerController>().getCharacterType() == pType)
            {
                objeto = g;
            }
        }
        return objeto;
    }

    public void clearStreets()
    {
        // Only the clear methods check for null; the add methods expect the lists to exist.
        if (Street != null)
        {
            Street.Clear();
        }
    }

    public void clearObstacles()
    {
        if (ObstaclesComplejos != null)
        {
            ObstaclesComplejos.Clear();
        }
    }

    public void addStreet(GameObject prefab)
    {
        Street.Add(prefab);
    }

    public void addObstacle(GameObject prefab)
    {
        ObstaclesComplejos.Add(prefab);
    }

    public GameObject getStreet(eStreetType streetType)
    {
        StreetController stCont;

        // Random.Range with ints excludes the upper bound, so any candidate from 0 to Count-1 can
        // be chosen. At least one street of the requested type must be listed, since with none the
        // index 0 is read from an empty list.
        ArrayList candidates = new ArrayList();
        foreach (GameObject g in Street)
        {
            stCont = g.GetComponent<StreetController>();
            if (stCont.StreetType == streetType)
            {
                candidates.Add(g);
            }
        }

        return (GameObject)(candidates[Random.Range(0, candidates.Count)]);
    }

   

    public GameObject getObstacle(eStreetType streetType)
    {
        ObstacleController obsCont;
        eStreetType streetConverted;
        // City, beach, beachLast and forest all draw from the city obstacle set, so a beach street
        // gets a prefab whose StreetType is city. Every other type must match an obstacle's own
        // StreetType.
        if (streetType == eStreetType.city || streetType == eStreetType.beach || streetType == eStreetType.beachLast || streetType == eStreetType.forest)
        {
            streetConverted = eStreetType.city;
        }
        else
        {
            streetConverted = streetType;
        }

        ArrayList candidates = new ArrayList();
        foreach (GameObject g in ObstaclesComplejos)
        {
            obsCont = g.GetComponent<ObstacleController>();
            if (obsCont.StreetType == streetConverted)
            {
                candidates.Add(g);
            }
        }
        GameObject got = null;
        // Unlike getStreet, an empty candidate set is allowed and yields null, so callers must
        // handle having no obstacle.
        if (candidates.Count > 0)
        {
            got = (GameObject)(candidates[Random.Range(0, candidates.Count)]);
        }
        return got;
    }

	public GameObject getCoin()
	{
		return Coin;
	}

    public GameObject getCoinTest()
    {
        return _CoinTest;
    }

	public GameObject getPowerUp(ePowerUpType pType)
	{
		
		// Returns the first match, unlike getPlayer and getBoard, which return the last.
		foreach (GameObject g in PowerUps)
		{
			if (g.GetComponent<PowerUpController>().PowerUpType == pType)
			{
				return g;
			}
		}
		
		return null;
	}

    public GameObject getSurprise(eSurpriseType pType)
    {

        // Same first-match rule as getPowerUp; null when no surprise has the type.
        foreach (GameObject g in Surprises)
        {
            if (g.GetComponent<SurpriseController>().SurpriseType == pType)
            {
                return g;
            }
        }

        return null;
    }

    public GameObject getBoard(eBoardType pType)
    {
        GameObject objeto = null;
        foreach (GameObject g in Boards)
        {
            if (g.GetComponent<BoardController>()._boardType == pType)
            {
                objeto = g;
            }
        }
        return objeto;
    }

    /// <summary>
    /// Hands out the array itself, so changes the caller makes to its elements also change this
    /// list.
    /// </summary>
    public GameObject[] getBoards()
    {
        return Boards;
    }
    public GameObject[] getPlayers()
    {
        return Player;
    }

    public GameObject getGuard()
    {
        return Guard;
    }


    public GameObject getGui(string pName)
    {

        GameObject objeto = null;
        // Matching is on the exact GameObject name; the last match wins and null means none.
        foreach (GameObject g in Gui)
        {
            if (g.name == pName)
            {
                objeto = g;
            }
        }
        return objeto;
    }
}
