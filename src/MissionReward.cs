/*
 * Serializable reward milestone: it pays RewardQuantity of Reward after MissionQuantity missions
 * complete, with id, progress and level set at runtime by MissionManager.
 */
using UnityEngine;

[System.Serializable]
public class MissionReward {

	protected string m_id;

	[SerializeField]
	private int _missionQuantity;

	[SerializeField]
	private eMissionReward _reward;

	private int _progress;

	[SerializeField]
	private eMissionRewardState _state;

	[SerializeField]
	private int _rewardQuantity;

	public string Id
	{
		get{ return m_id; }
		set{ m_id = value; }
	}

	public int MissionQuantity
	{
		get{ return _missionQuantity; }
		set{ _missionQuantity = value; }
	}

	public eMissionReward Reward
	{
		get{ return _reward; }
		set{ _reward = value; }
	}

	public int Progress
	{
		get{ return _progress; }
		set{ _progress = value; }
	}

	public eMissionRewardState State
	{
		get{ return _state; }
		set{ _state = value; }
	}

	public int RewardQuantity
	{
		get{ return _rewardQuantity; }
		set{ _rewardQuantity = value; }
	}

	/// <summary>
	/// Not serialized, so base entries start at level 0, and each generated level adds one.
	/// </summary>
	private int _level;

	public int Level
	{
		get{ return _level; }
		set{ _level = value; }
	}
}
