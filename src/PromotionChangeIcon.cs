/*
 * Swaps a store icon for its promotion version once, at start, when the store's PromotionHandler
 * reports a character or board offer matching this object's flags; with no matching offer the
 * promotion icon is hidden.
 */
using UnityEngine;

public class PromotionChangeIcon : MonoBehaviour {

	[SerializeField]
	private bool isCharacter;
	[SerializeField]
	private bool isBoard;

	[SerializeField]
	private GameObject _iconOriginal;
	[SerializeField]
	private GameObject _iconPromotion;
	[SerializeField]
	private bool disableIconOriginal=true; // To resolve an issue with the color of shader

	// Use this for initialization
	void Start () {
		if (isCharacter && MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>().existsOfferCharacter()) {
			// The original icon is hidden only when disableIconOriginal is false, so by default
			// both icons stay visible.
			if(!disableIconOriginal && _iconOriginal)
				_iconOriginal.SetActive(false);

			if(_iconPromotion)
				_iconPromotion.SetActive(true);
		} else if (isBoard && MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>().existsOfferBoard()) {
			if(!disableIconOriginal && _iconOriginal)
				_iconOriginal.SetActive(false);
			
			if(_iconPromotion)
				_iconPromotion.SetActive(true);
		} else{
			if(_iconPromotion)
				_iconPromotion.SetActive(false);
		}
	}
}
