using UnityEngine;

public class GiftNotifications : MonoBehaviour
{
	[SerializeField]
	private TextMesh quantity;

	private bool giftReceived;

	private void Awake()
	{
		// While gifts are still loading the count is not known yet; Update refreshes it once they are in.
		if (!Configuration.Instance.ReceivingGifts)
		{
			this.updateQuantity();
		}
	}

	private void Update()
	{
		// The flag latches, so the count refreshes only once, when gift loading is first seen
		// finished.
		if (!this.giftReceived && !Configuration.Instance.ReceivingGifts)
		{
			this.giftReceived = true;
			this.updateQuantity();
		}
	}

	private void updateQuantity()
	{
		int giftQuantity = Game.Instance.FacebookManager.getGiftQuantity();
		if (giftQuantity == 0)
		{
			// Deactivating also stops Update, so the badge never reappears by itself.
			base.gameObject.SetActive(false);
		}
		else
		{
			this.quantity.text = giftQuantity.ToString();
		}
	}
}
