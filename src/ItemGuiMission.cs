using UnityEngine;

/// <summary>
/// Fills one mission row: texts, a progress bar driven by the "_Height" shader float, and exactly
/// one reward icon.
/// </summary>
public class ItemGuiMission : MonoBehaviour 
{
	//VARIABLES CREACION INSPECTOR
	//--------------------------------
	//----- TEXTO -----
	[SerializeField]
	TextMesh _textDescription;
	[SerializeField]
	TextMesh _textReward;
	[SerializeField]
	TextMesh _textLeft;
	
	//------ RECOMPENSA -----
	[SerializeField]
	GameObject _progressBar;
	[SerializeField]
	GameObject _blurReward;
	[SerializeField]
	GameObject _coin;
	[SerializeField]
	GameObject _board;
	[SerializeField]
	GameObject _ruby;
	[SerializeField]
	GameObject _surprise;
	

	//----------------
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetTexts(Mission pMission)
	{
		//DESCRIPCION DE LA MISION
		string lDescription = string.Format(BxAds.GetInstance().GetLanguageValue("mission_desc_" + pMission.Type),pMission.Quantity);

		// Missions at or below MaxOneRunTier get the extra "one run" suffix appended to the
		// description.
		if (pMission.Tier <= pMission.MaxOneRunTier)
		{
			lDescription = lDescription +" "+ BxAds.GetInstance().GetLanguageValue("mission_desc_onerun");
		}

		// Divide los textos, y añade \n's para que entre en una linea
		lDescription = Game.Instance.DividirTexto(lDescription,33);
		
		// The description is wrapped at 33 characters before it is shown.
		_textDescription.text = lDescription;
		//TIEMPO RESTANTE
		if(pMission.State == eMissionState.completed)
		{
			_textLeft.text = BxAds.GetInstance().GetLanguageValue("mission_completed");
		}
		else
		{
			// Remaining count is Quantity minus Progress, formatted with group separators, e.g.
			// 1500 - 200 shows "1,300".
			_textLeft.text = (pMission.Quantity - pMission.Progress).ToString("n0") +" "+ BxAds.GetInstance().GetLanguageValue("mission_left");
		}
		//RECOMPENSA EN TEXTO, TIPO, Y PROGRESSBAR
		_textReward.text = BxAds.GetInstance().GetLanguageValue("mission_individual_reward") + pMission.RewardQuantity.ToString("n0");
		
		// Fraction of completion fed to the shader, e.g. 3 of 12 gives 0.25; a Quantity of zero
		// makes this a float division by zero.
		float shaderHeight =  (float)pMission.Progress /  (float)pMission.Quantity;
		_progressBar.renderer.material.SetFloat("_Height", shaderHeight);
		_blurReward.SetActive(false);
		_surprise.SetActive(false);
		//setRewardIcon
		_coin.SetActive(pMission.Reward==eMissionReward.coins);
		_board.SetActive(pMission.Reward==eMissionReward.boards);
		_ruby.SetActive(pMission.Reward==eMissionReward.rubies);
	}

	/// <summary>
	/// Fills the row for a completed reward instead of a mission, so the bar is full and the
	/// surprise icon replaces the coin, board and ruby icons.
	/// </summary>
	public void SetTexts(MissionReward pReward,int multiplierlevel)
	{
		int quantity = pReward.RewardQuantity;

		// For a multiplier reward the shown quantity is the level passed in once rewarded,
		// otherwise RewardQuantity plus the current score multiplier.
		if (pReward.Reward==eMissionReward.multiplier)
		{
			if(pReward.State==eMissionRewardState.rewarded)
			{
				quantity = multiplierlevel;
			}
		else{
				quantity += (int)Game.Instance.getScoreMultiplier();
			}
		}

		//DESCRIPCION DE LA MISION 
		_textDescription.text = BxAds.GetInstance().GetLanguageValue("mission_reward_title")+
								" "+pReward.MissionQuantity+"/"+pReward.MissionQuantity;

		//RECOMPENSA EN TEXTO, TIPO, Y PROGRESSBAR
		_textReward.text = BxAds.GetInstance().GetLanguageValue("mission_reward_"+pReward.Reward)+ " x" + quantity ;
		_textLeft.text = BxAds.GetInstance().GetLanguageValue("mission_completed");

		//Si esta completado o recompensado la barra esta completa
			_progressBar.renderer.material.SetFloat("_Height", 1f);
			
		_blurReward.SetActive(true);
		_surprise.SetActive(true);//setRewardIcon
		_coin.SetActive(false);
		_board.SetActive(false);
		_ruby.SetActive(false);
	}

}
