/*
 * Picks one daily-gift prefab by the current day and parents the instance under this object in
 * Awake. Day 5 uses DailyGift5 unless that day's gift is a surprise, day 3 uses DailyGift3, and
 * every other case, including a surprise on day 5, falls back to DailyGift124.
 */
using UnityEngine;
using DebugWrapper;

public class GuiDayGiftController : MonoBehaviour {

	//=== Serializable Fields ===//
	[SerializeField] private GameObject DailyGift124;
	[SerializeField] private GameObject DailyGift3;
	[SerializeField] private GameObject DailyGift5;
	
	//=== MonoBehaviour ===//
	private void Awake () {
		SurpriseManager _surpriseManager = new SurpriseManager();
		sDailyGift day4gift = _surpriseManager.getDailyGift("dia4");
		sDailyGift day5gift = _surpriseManager.getDailyGift("dia5");
		
		GameObject DailyGift;
		
		if( _surpriseManager.getDayNumber() == 5 && day5gift.Gift != eDailyGift.surprise){
			DailyGift = Instantiate(DailyGift5) as GameObject;
		}else if( _surpriseManager.getDayNumber() == 3){
			DailyGift = Instantiate(DailyGift3) as GameObject;
		}else{
			DailyGift = Instantiate(DailyGift124) as GameObject;
		}
		
		DailyGift.transform.parent = transform;
	}

	void OnDestroy(){
		Debug2.Log( "DestroyDailygiftController");
	}

}
