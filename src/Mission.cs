/*
 * Serializable record of one mission. It holds the inspector-set type, target quantity, reward and
 * flags, plus runtime state that MissionManager fills in and persists: progress, tier, index,
 * completion order and an id of the form T{tier}N{index}.
 */
using UnityEngine;

[System.Serializable]
public class Mission {
	
	[SerializeField]
	protected string m_id;
	private int index;
	private int _tier;
	[SerializeField]
	private eMissionType _type;
	[SerializeField]
	private int _quantity;
	private int _progress;
	[SerializeField]
	[Header("Reward")]
	private eMissionReward _reward;
	[SerializeField]
	private int _rewardQuantity;
	[SerializeField]
	private eMissionState _state;
	private int _completedOrder;

	public string Id
	{ 
		get{ return m_id; }
		set{ m_id = value; }
	}

	public int Index
	{
		get{ return index; }
		set{ index = value; }
	}
	
	public int Tier
	{
		get{ return _tier; }
		set{ _tier = value; }
	}
	
	public eMissionType Type
	{
		get{ return _type; }
		set{ _type = value; }
	}

	public int Quantity
	{
		get{ return _quantity; }
		set{ _quantity = value; }
	}

	public int Progress
	{
		get{ return _progress; }
		set{ _progress = value; }
	}

	public eMissionReward Reward
	{
		get{ return _reward; }
		set{ _reward = value; }
	}
	
	public int RewardQuantity
	{
		get{ return _rewardQuantity; }
		set{ _rewardQuantity = value; }
	}

	public eMissionState State
	{
		get{ return _state; }
		set{ _state = value; }
	}

	public int CompletedOrder
	{
		get{ return _completedOrder; }
		set{ _completedOrder = value; }
	}

	/// <summary>
	/// MissionManager restores saved progress only for missions whose Tier is above this value;
	/// missions at or below it restart at zero progress.
	/// </summary>
	[SerializeField]
	private int _maxOneRunTier = 3;

	public int MaxOneRunTier
	{
		get{ return _maxOneRunTier; }
		set{ _maxOneRunTier = value; }
	}

	/// <summary>
	/// Unique missions are not copied when a higher tier is generated, so they never reach a tier
	/// above their own.
	/// </summary>
	[SerializeField]
	private bool _unique;
	public bool Unique
	{
		get{ return _unique; }
		set{ _unique = value; }
	}

}
