/*
 * Runs the mission system. Inspector-defined base missions are extended at load by cloning
 * non-unique ones into higher tiers with scaled quantities and rewards, and each mission's state
 * is read from Configuration. Gameplay events call the Add methods, which advance the first active
 * mission of the matching type. Completing a mission grants a MyStore reward, queues the mission
 * for display and advances the active reward, which pays out after a set number of completions. Up
 * to three active missions are kept, refilled from the earliest blocked ones, and new tiers and
 * reward levels are generated when none are left.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MissionManager : MonoBehaviour {

	private static MissionManager s_instance = null;

	public static MissionManager Instance {
		get {
			return s_instance;
		}
	}

	/// <summary>
	/// A second instance destroys its own game object, leaving the first one registered.
	/// </summary>
	void Awake () {
		if (s_instance == null) {
			s_instance = this;
		} else
		{
			UnityEngine.Object.Destroy (this.gameObject);
		}
	}

	void OnDestroy(){
		if(s_instance == this)
			s_instance = null;
	}

	[SerializeField]
	private List<Mission> _missionList;

	[SerializeField]
	private List<MissionReward> _missionRewardList;

	private List<Mission> _activeMissions;
	private MissionReward _activeMissionReward;

	private List<Mission> _newCompletedMissions;
	private MissionReward _newCompletedMissionReward;

	private bool _saveStore;

	private int _maxTier;
	private int _maxRewardLevel;

	[SerializeField]
	private float _MissionTierScale = 2;

	[SerializeField]
	private float _RewardLevelScale = 2;

	// Use this for initialization
	void Start () {
		_saveStore = false;
		_newCompletedMissions = new List<Mission>();

		
		LoadMissions ();
		LoadMissionsRewards ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Fractional score carried between AddScore calls until the total passes 10.
	/// </summary>
	private float _acumulatedScore;

	/// <summary>
	/// The mission's state is set to completed just before this count, so the count includes it:
	/// the first completion gets order 1.
	/// </summary>
	private int calcCompletedOrder()
	{
		int res = 0;
		foreach (Mission m in _missionList) 
		{
			if(m.State == eMissionState.completed)
				res ++;
		}
		return res;
	}

	private void progressMission(eMissionType pType)
	{
		progressMission (pType, 1);
	}

	/// <summary>
	/// Only the first active mission of pType gains progress, and tutorial play counts nothing. The
	/// state check grants the reward once even if progress keeps growing.
	/// </summary>
	private void progressMission(eMissionType pType, int pProgress)
	{
		if (Game.Instance.GameState != eGameState.tutorial) {
			bool found = false;
			bool completed = false;
			foreach (Mission m in _activeMissions) {
				if (m.Type == pType && !found) {
					m.Progress += pProgress;
					if (m.Progress >= m.Quantity && m.State != eMissionState.completed) {
						m.State = eMissionState.completed;
						m.CompletedOrder = calcCompletedOrder();
						this.giveReward (m.Reward, m.RewardQuantity);

						_newCompletedMissions.Add (m);
						
						completed = true;
						
						
						progressReward ();
					}
					
					found = true;
				}
			}
			
			// Refilling waits until after the loop, because activateNextMission adds to
			// _activeMissions and changing a list inside its own foreach throws.
			if (completed) {
				ActivateGameMissions();
			}
		}
	}

	/// <summary>
	/// Each completed mission is one step. Reaching MissionQuantity pays the reward, exposes it
	/// once through GetNewCompletedMissionReward and activates the next blocked reward.
	/// </summary>
	private void progressReward()
	{
		_activeMissionReward.Progress ++;
		if(_activeMissionReward.Progress>=_activeMissionReward.MissionQuantity)
		{
			_activeMissionReward.State = eMissionRewardState.rewarded;
			giveReward(_activeMissionReward.Reward,_activeMissionReward.RewardQuantity);
			_newCompletedMissionReward = _activeMissionReward;
			activateNextReward();
		}
	}




	/// <summary>
	/// Any call marks the store for saving, even for reward kinds with no case. Rubies are credited
	/// to the product named keys, and the multiplier reward also refreshes the game's multiplier
	/// level.
	/// </summary>
	private void giveReward(eMissionReward pReward,int pQuantity)
	{
		_saveStore = true;
		switch (pReward) {
		case eMissionReward.coins:
			MyStore.Instance.FindCoin().Stock += pQuantity;
			break;
		case eMissionReward.boards:
			MyStore.Instance.FindProduct("boards").Quantity += pQuantity;
			break;
		case eMissionReward.rubies:
			MyStore.Instance.FindProduct("keys").Quantity += pQuantity;
			break;
		case eMissionReward.multiplier:
			MyStore.Instance.FindProduct("initialscoremultiplier").Quantity += pQuantity;
			Game.Instance.UpdateMultiplierLevel();
			break;
		default:
			break;
		}
	}

	private void activateNextMission()
	{
		activateNextMission (true);
	}

	/// <summary>
	/// Activates the first blocked mission, in list order, whose type no active mission has, so a
	/// second mission of an active type is never added. If none qualifies, it generates one tier
	/// from _maxTier and searches once more with pGenerateTier false, which stops the recursion.
	/// </summary>
	private void activateNextMission(bool pGenerateTier)
	{
		bool finded = false;
		bool isTypeFree = true;
		foreach (Mission m in _missionList) 
		{
			isTypeFree = true;
			if(!finded)
			{
				foreach(Mission activeMission in _activeMissions)
				{
					if(activeMission.Type == m.Type)
					{
						isTypeFree = false;
					}
				}
				if(m.State == eMissionState.bloqued && isTypeFree)
				{

					m.State = eMissionState.active;
					_activeMissions.Add(m);
					finded = true;
				}
			}
		}
		
		if(!finded && pGenerateTier)
		{
			generateMissionTier(_maxTier);
			_maxTier++;
			activateNextMission(false);
		}  
	}
	
	/// <summary>
	/// Example: tier 3 and index 7 give T03N07.
	/// </summary>
	private string generateMissionId(int tier, int index)
	{
		return "T" + tier.ToString("D2") + "N" + index.ToString("D2");
	}
	
	/// <summary>
	/// Copies a mission one tier up with the same index and type. Quantity, and any reward other
	/// than multiplier, are scaled and truncated to int: with scale 2, a mission for 25 items
	/// paying 100 becomes one for 50 paying 200.
	/// </summary>
	private Mission generateMission(Mission pMission)
	{
		Mission mNew = new Mission();
		mNew.Tier = pMission.Tier + 1;
		mNew.Index = pMission.Index;
		mNew.Id = generateMissionId(mNew.Tier, pMission.Index);
		mNew.Type = pMission.Type;
		mNew.Reward = pMission.Reward;
		if(mNew.Reward == eMissionReward.multiplier)
		{
			mNew.RewardQuantity = pMission.RewardQuantity;
		}
		else
		{
			mNew.RewardQuantity = (int)(pMission.RewardQuantity * _MissionTierScale);
		}
		mNew.MaxOneRunTier = pMission.MaxOneRunTier;
		mNew.Quantity = (int)(pMission.Quantity* _MissionTierScale);
		mNew.State = eMissionState.bloqued;
		return mNew;
	}

	/// <summary>
	/// Scales rewards by _RewardLevelScale in the same way, but MissionQuantity stays the same; the
	/// caller supplies the id.
	/// </summary>
	private MissionReward generateMissionReward(MissionReward pReward,int pId)
	{
		MissionReward mNew = new MissionReward ();
		mNew.Id = pId.ToString();
		mNew.MissionQuantity = pReward.MissionQuantity;
		mNew.Reward = pReward.Reward;
		if(mNew.Reward == eMissionReward.multiplier)
		{
			mNew.RewardQuantity = pReward.RewardQuantity;
		}else
		{
			mNew.RewardQuantity = (int)(pReward.RewardQuantity * _RewardLevelScale);
		}

		mNew.Level = pReward.Level+1;
		mNew.State = eMissionRewardState.bloqued;

		return mNew;
	}

	
	/// <summary>
	/// Clones only missions at exactly pCurrentTier, so tiers must be generated in ascending order.
	/// They are collected first because adding to _missionList while looping over it would throw.
	/// </summary>
	private void generateMissionTier(int pCurrentTier)
	{
		List<Mission> newMissions = new List<Mission> ();
		
		foreach (Mission m in _missionList) 
		{
			if(m.Tier == pCurrentTier && !m.Unique)
			{
				newMissions.Add(generateMission(m));
			}
		}
		
		foreach(Mission m in newMissions)
		{
			_missionList.Add(m);
		}
	}

	private void generateMissionRewardsLevel(int pCurrentLevel)
	{
		List<MissionReward> newRewards = new List<MissionReward> ();
		
		// New ids continue from the last entry's numeric id: with base ids 0 to 4, the next level
		// gets 5, 6 and so on.
		int i = int.Parse(_missionRewardList [_missionRewardList.Count - 1].Id);
		foreach (MissionReward m in _missionRewardList) 
		{
			if(m.Level == pCurrentLevel)
			{
				i++;
				newRewards.Add(generateMissionReward(m,i));
			}
		}
		
		foreach(MissionReward m in newRewards)
		{
			_missionRewardList.Add(m);
		}
	}

	/// <summary>
	/// Picks the first blocked reward in list order; if there is none, it generates the next level
	/// and searches again.
	/// </summary>
	private void activateNextReward()
	{
		bool finded = false;
		foreach (MissionReward m in _missionRewardList) 
		{
			if(!finded)
			{
				if(m.State == eMissionRewardState.bloqued)
				{
					m.State = eMissionRewardState.active;
					_activeMissionReward = m;
					finded = true;
				}
			}
		}
		
		if(!finded)
		{
			generateMissionRewardsLevel(_maxRewardLevel);
			_maxRewardLevel++;
			activateNextReward();
		}
	}

	/// <summary>
	/// Every state is saved. Progress is saved only for active missions above MaxOneRunTier,
	/// matching what LoadMissions restores, and completion order only for completed missions.
	/// </summary>
	private void SaveMissions()
	{
		foreach (Mission m in _missionList) 
		{
			Configuration.Instance.setMissionState(m);

			if(m.Tier>m.MaxOneRunTier && m.State == eMissionState.active)
			{
				Configuration.Instance.setMissionProgress(m);
			}

			if(m.State == eMissionState.completed)
			{
				Configuration.Instance.setMissionCompletedOrder(m);
			}
		}
	}
	private void SaveMissionsReward()
	{
		foreach (MissionReward m in _missionRewardList) 
		{
			Configuration.Instance.setMissionRewardState(m);
			
			if(m.State == eMissionRewardState.active)
			{
				Configuration.Instance.setMissionRewardProgress(m);
			}
		}
	}
	/// <summary>
	/// Base missions take tier-0 ids and indices from their list position before higher tiers are
	/// generated, because generated missions copy these indices.
	/// </summary>
	private void LoadMissions()
	{
		int i=0;
		foreach (Mission m in _missionList) 
		{
			m.Index = i;
			m.Id = generateMissionId(0, i);
			i++;
		}
		
		// Rebuilds every saved tier in order, so the list has the same entries as before saving
		// when states are read back.
		_maxTier = Configuration.Instance.getMaxMissionTier ();
		if (_maxTier > 0) {
			
			for(int t = 0; t < _maxTier; t ++)
			{
				generateMissionTier(t);
			}
		} 

		_activeMissions = new List<Mission>();

		foreach (Mission m in _missionList) 
		{
			m.State = Configuration.Instance.getMissionState(m);
			if(m.State == eMissionState.active)
			{
				if(m.Tier > m.MaxOneRunTier)
				{
					m.Progress = Configuration.Instance.getMissionProgress(m);
				}else{
					m.Progress = 0;
				}
				_activeMissions.Add(m);
			}

			
			if(m.State == eMissionState.completed)
			{
				m.CompletedOrder = Configuration.Instance.getMissionCompletedOrder(m);
			}
		}
	}

	/// <summary>
	/// Counts the missions still open and activates enough to reach three. Example: two open and
	/// one just completed gives one activation. Completed missions are removed only afterwards, so
	/// their types still block duplicates during activation.
	/// </summary>
	public void ActivateGameMissions()
	{
		int n = 0;
		int maxMissions = 3;
		List<Mission> completedMissions = new List<Mission>();
		foreach(Mission m in _activeMissions)
		{
			if(m.State == eMissionState.completed)
				completedMissions.Add(m);
			else
			{
				n++;
			}
		}
		
		if(n<maxMissions)
		{
			for(int i=0;i<maxMissions - n;i++)
			{
				activateNextMission();
			}
		}
		
		foreach(Mission m in completedMissions)
		{
			_activeMissions.Remove(m);
		}
	}

	/// <summary>
	/// Ids are list positions as strings, which generateMissionRewardsLevel later parses to
	/// continue the numbering. If no saved reward is active, the first blocked one is activated.
	/// </summary>
	private void LoadMissionsRewards()
	{
		_maxRewardLevel = Configuration.Instance.getMaxMissionRewardLevel ();
		int i = 0;
		foreach (MissionReward m in _missionRewardList) 
		{
			m.Id = i.ToString();
			i++;
		}

		if (_maxRewardLevel > 0) {
			for(int n = 0; n < _maxRewardLevel; n ++)
			{
				generateMissionRewardsLevel(n);
			}
		}

		foreach (MissionReward m in _missionRewardList) 
		{
			m.State = Configuration.Instance.getMissionRewardState(m);
			
			if(m.State == eMissionRewardState.active)
			{
				_activeMissionReward = m;
				
				m.Progress = Configuration.Instance.getMissionRewardProgress(m);
			}
		}

		if(_activeMissionReward == null)
		{
			activateNextReward();
		}
	}

	/// <summary>
	/// Passes whole points only once the total exceeds 10 and keeps the fraction. Example: 10.4
	/// plus 0.9 gives 11.3, so 11 is added and 0.3 carried over.
	/// </summary>
	public void AddScore(float pScore)
	{
		_acumulatedScore += pScore;
		if(_acumulatedScore > 10)
		{
			int score = Mathf.FloorToInt(_acumulatedScore);
			progressMission(eMissionType.score,score);
			_acumulatedScore -= score;
		}
	}

	public void AddCoin()
	{
		progressMission(eMissionType.coins);
	}

	public void AddShoes()
	{
		progressMission(eMissionType.shoes);
	}

	public void AddMagnet()
	{
		progressMission(eMissionType.magnets);
	}

	public void AddPogo()
	{
		progressMission(eMissionType.pogos);
	}

	public void AddMultiplier()
	{
		progressMission(eMissionType.multipliers);
	}

	public void AddSurpriseBox()
	{
		progressMission (eMissionType.surpriseboxs);
	}

	public void AddBoard()
	{
		progressMission(eMissionType.boards);
	}

	/// <summary>
	/// Advances ruby missions by the whole count at once, where most Add methods add one.
	/// </summary>
	public void AddRuby(int pCount)
	{
		progressMission(eMissionType.rubies,pCount);
	}

	public void AddJump()
	{
		progressMission(eMissionType.jumps);
	}

	public void AddCrouch()
	{
		progressMission(eMissionType.crouchs);
	}

	public void AddSideBusCollision()
	{
		progressMission (eMissionType.sideBusCollision);
	}

	public void AddSewer()
	{
		progressMission (eMissionType.sewers);
	}
	
	/// <summary>
	/// The store is saved only when a reward has been granted since the last Save.
	/// </summary>
	public void Save()
	{
		Configuration.Instance.setMaxMissionTier (_maxTier);
		Configuration.Instance.setMaxMissionRewardLevel (_maxRewardLevel);

		SaveMissions ();
		SaveMissionsReward ();

		if (_saveStore) {
			MyStore.Instance.Save();
			_saveStore = false;
		}
	}

	/// <summary>
	/// Repeats the progress rule from LoadMissions for active missions without rebuilding any
	/// lists.
	/// </summary>
	public void InitMissions()
	{
		foreach (Mission m in _missionList) 
		{
			if(m.State == eMissionState.active)
			{
				if(m.Tier > m.MaxOneRunTier)
				{
					m.Progress = Configuration.Instance.getMissionProgress(m);
				}else{
					m.Progress = 0;
				}
			}
		}
	}

	public List<Mission> GetActiveMissions()
	{
		return _activeMissions;
	}

	public MissionReward GetActiveMissionsReward()
	{
		return _activeMissionReward;
	}

	public List<Mission> GetCompletedMissions()
	{
		List<Mission> list = new List<Mission>();
		foreach (Mission m in _missionList) 
		{
			if(m.State == eMissionState.completed)
			{
				list.Add(m);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the oldest queued completion and removes it, or null when the queue is empty.
	/// </summary>
	public Mission GetNewCompletedMission()
	{
		Mission res = null;
		if(_newCompletedMissions.Count>0)
		{
			res = _newCompletedMissions[0];
			_newCompletedMissions.RemoveAt(0);
		}
		return res;
	}

	/// <summary>
	/// Hands out the last paid reward once and then clears it; only one is held, so a later payout
	/// replaces an unread one.
	/// </summary>
	public MissionReward GetNewCompletedMissionReward()
	{
		MissionReward res = _newCompletedMissionReward;
		_newCompletedMissionReward = null;
		return res;
	}
	
	public List<MissionReward> GetCompletedRewards()
	{
		List<MissionReward> list = new List<MissionReward>();
		foreach (MissionReward m in _missionRewardList) 
		{
			if(m.State == eMissionRewardState.rewarded)
			{
				list.Add(m);
			}
		}
		return list;
	}

}
