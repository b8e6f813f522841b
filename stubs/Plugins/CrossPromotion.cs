// Stands in for the ad SDK's cross-promotion: the manager of the promotion bubble (never opened
// here) and the scene component that shows other games' promotions (nothing is shown).
using UnityEngine;

namespace AlbeTix.BxAds.CrossPromotion
{
	public class CrossPromotionManager
	{
		private static CrossPromotionManager s_instance;

		public static CrossPromotionManager GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new CrossPromotionManager();
			}
			return s_instance;
		}

		public bool isInBubbleMode
		{
			get { return false; }
		}

		public void ExitBubbleMode()
		{
		}
	}
}

public class CrossPromotionController : MonoBehaviour
{
}
