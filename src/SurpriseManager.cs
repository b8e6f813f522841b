/*
 * Picks and hands out random surprise prizes and daily rewards, writing the results into the
 * MyStore inventory. CalcSurprise draws a surprise type from a weighted roll, and giveSurprise
 * turns a SurpriseController's type and amount into coins, boards or keys. The daily reward id
 * from BxAds selects a fixed gift or a random one. Board and character gifts only offer items
 * whose store quantity is zero, and they fall back to a random surprise when none remain.
 * giveDailyGift applies an sDailyGift, and both give methods end by saving the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class SurpriseManager
{
	/// <summary>
	/// One candidate for the character gift: either a character with store quantity 0 (skin0,
	/// characterBuyed false) or a skin with quantity 0 of a character that has a nonzero quantity.
	/// </summary>
	struct sGiftCharacter
	{
		public bool characterBuyed;
		public eCharacterType character;
		public eSkinType skin;
		public sGiftCharacter (eCharacterType pCharacter, eSkinType pSkin, bool pCharacterBuyed)
		{
			character = pCharacter;
			skin = pSkin;
			characterBuyed = pCharacterBuyed;
		}
	}

	#region public members
	public eSurpriseType CalcSurprise ()
	{
		eSurpriseType ret = eSurpriseType.coins1;
		// The integer Range excludes its upper bound, so roll is 0 to 98 and each value has a 1 in
		// 99 chance; coins1 covers 0–19, 20 of 99 rolls, while coins2 gets 7 + 2 + 1 = 10 rolls
		// from three bands, and roll 98 lands in the last branch.
		int roll = UnityEngine.Random.Range (0, 99);
		if (roll < 20) {
			ret = eSurpriseType.coins1;
		} else if (roll < 40) {
			ret = eSurpriseType.boards1;
		} else if (roll < 60) {
			ret = eSurpriseType.keys1;
		} else if (roll < 67) {
			ret = eSurpriseType.coins2;
		} else if (roll < 74) {
			ret = eSurpriseType.boards2;
		} else if (roll < 81) {
			ret = eSurpriseType.keys2;
		} else if (roll < 84) {
			ret = eSurpriseType.coins3;
		} else if (roll < 87) {
			ret = eSurpriseType.boards3;
		} else if (roll < 90) {
			ret = eSurpriseType.keys3;
		} else if (roll < 92) {
			ret = eSurpriseType.coins2;
		} else if (roll < 94) {
			ret = eSurpriseType.boards2;
		} else if (roll < 96) {
			ret = eSurpriseType.keys2;
		} else if (roll < 97) {
			ret = eSurpriseType.coins2;
		} else if (roll < 98) {
			ret = eSurpriseType.boards2;
		} else if (roll < 99) {
			ret = eSurpriseType.keys2;
		}
		return ret;
	}

	public void giveSurprise (SurpriseController pSurprise)
	{
		// Types 1 to 5 of each kind share one action; the amount comes from the controller's
		// Cantidad, not from the type. Coins and boards go through Give, while keys are added to
		// the product quantity directly.
		switch (pSurprise.SurpriseType) {
		case eSurpriseType.coins1:
			MyStore.Instance.Give (MyStore.Instance.FindCoin (), pSurprise.Cantidad);
			break;
		case eSurpriseType.coins2:
			MyStore.Instance.Give (MyStore.Instance.FindCoin (), pSurprise.Cantidad);
			break;
		case eSurpriseType.coins3:
			MyStore.Instance.Give (MyStore.Instance.FindCoin (), pSurprise.Cantidad);
			break;
		case eSurpriseType.coins4:
			MyStore.Instance.Give (MyStore.Instance.FindCoin (), pSurprise.Cantidad);
			break;
		case eSurpriseType.coins5:
			MyStore.Instance.Give (MyStore.Instance.FindCoin (), pSurprise.Cantidad);
			break;
		case eSurpriseType.boards1:
			MyStore.Instance.Give (MyStore.Instance.FindProduct ("boards"), pSurprise.Cantidad);
			break;
		case eSurpriseType.boards2:
			MyStore.Instance.Give (MyStore.Instance.FindProduct ("boards"), pSurprise.Cantidad);
			break;
		case eSurpriseType.boards3:
			MyStore.Instance.Give (MyStore.Instance.FindProduct ("boards"), pSurprise.Cantidad);
			break;
		case eSurpriseType.boards4:
			MyStore.Instance.Give (MyStore.Instance.FindProduct ("boards"), pSurprise.Cantidad);
			break;
		case eSurpriseType.boards5:
			MyStore.Instance.Give (MyStore.Instance.FindProduct ("boards"), pSurprise.Cantidad);
			break;
		case eSurpriseType.keys1:
			MyStore.Instance.FindProduct ("keys").Quantity += pSurprise.Cantidad;
			break;
		case eSurpriseType.keys2:
			MyStore.Instance.FindProduct ("keys").Quantity += pSurprise.Cantidad;
			break;
		case eSurpriseType.keys3:
			MyStore.Instance.FindProduct ("keys").Quantity += pSurprise.Cantidad;
			break;
		case eSurpriseType.keys4:
			MyStore.Instance.FindProduct ("keys").Quantity += pSurprise.Cantidad;
			break;
		case eSurpriseType.keys5:
			MyStore.Instance.FindProduct ("keys").Quantity += pSurprise.Cantidad;
			break;
		}
		MyStore.Instance.Save ();
	}

	/// <summary>
	/// Maps the reward ids "dia1" to "dia5" to 1 to 5; any other id gives 0.
	/// </summary>
	public int getDayNumber ()
	{
		int result = 0;
		string dailyRewardId = BxAds.GetInstance ().GetDailyRewardId ();
		switch (dailyRewardId) {
		case "dia1":
			result = 1;
			break;
		case "dia2":
			result = 2;
			break;
		case "dia3":
			result = 3;
			break;
		case "dia4":
			result = 4;
			break;
		case "dia5":
			result = 5;
			break;
		}
		return result;
	}

	public sDailyGift getDailyGift ()
	{
		sDailyGift result;
		result = new sDailyGift ();
		string dailyRewardId = BxAds.GetInstance ().GetDailyRewardId ();
		switch (dailyRewardId) {
		case "dia1":
			result.Gift = eDailyGift.coin;
			result.Quantity = 2500;
			break;
		case "dia2":
			result.Gift = eDailyGift.ruby;
			result.Quantity = 5;
			break;
		case "dia3":
			result = CalcDailyGiftSurprise ();
			break;
		case "dia4":
			result.Gift = eDailyGift.board;
			result.Board = CalcDailyGiftBoard ();
			// eBoardType.max means no board had quantity 0, so a random surprise replaces the
			// board gift.
			if (result.Board != eBoardType.max) {
				result.Quantity = 1;
			} else {
				result = CalcDailyGiftSurprise ();
			}
			break;
		case "dia5":
			result = CalcDailyGiftCharacter ();
			break;
		}
		return result;
	}

	/// <summary>
	/// An id outside "dia1" to "dia5" returns a default sDailyGift with no fields set.
	/// </summary>
	public sDailyGift getDailyGift (string id)
	{
		sDailyGift result;
		result = new sDailyGift ();
		switch (id) {
		case "dia1":
			result.Gift = eDailyGift.coin;
			result.Quantity = 2500;
			break;
		case "dia2":
			result.Gift = eDailyGift.ruby;
			result.Quantity = 5;
			break;
		case "dia3":
			result = CalcDailyGiftSurprise ();
			break;
		case "dia4":
			result.Gift = eDailyGift.board;
			result.Board = CalcDailyGiftBoard ();
			if (result.Board != eBoardType.max) {
				result.Quantity = 1;
			} else {
				result = CalcDailyGiftSurprise ();
			}
			break;
		case "dia5":
			result = CalcDailyGiftCharacter ();
			break;
		}
		return result;
	}
	#endregion

	#region private members
	private sDailyGift CalcDailyGiftSurprise ()
	{
		sDailyGift gift = new sDailyGift ();
		gift.Gift = eDailyGift.surprise;
		// Range(0, 3) yields 0, 1 or 2, one case each with equal odds.
		switch (UnityEngine.Random.Range (0, 3)) {
		case 0:
			gift.Surprise = eDailyGift.coin;
			gift.Quantity = 50000;
			break;
		case 1:
			gift.Surprise = eDailyGift.ruby;
			gift.Quantity = 10;
			break;
		case 2:
			gift.Surprise = eDailyGift.board;
			gift.Quantity = 10;
			break;
		}
		return gift;
	}

	private eBoardType CalcDailyGiftBoard ()
	{
		// Candidates are the boards whose store quantity is exactly 0.
		List<eBoardType> list = new List<eBoardType> ();
		for (int i = 0; i < (int)eBoardType.max; i++) {
			ProductBoard productBoard = MyStore.Instance.FindProductBoard ((eBoardType)i);
			if (productBoard.Quantity == 0f) {
				list.Add (productBoard.BoardType);
			}
		}
		if (list.Count > 0) {
			return list [UnityEngine.Random.Range (0, list.Count)];
		}
		return eBoardType.max;
	}

	private sDailyGift CalcDailyGiftCharacter ()
	{
		GameObject[] players = Game.Instance.getPrefabsList ().getPlayers ();
		
		List<sGiftCharacter> skins = new List<sGiftCharacter>();

		// Character values are taken as 1 to players.Length, with players[i - 1] as the prefab for
		// value i; value 5 is skipped.
		for (int i = 1; i < players.Length + 1; i++) {
			

			if (i != 5) {
				
				ProductCharacter productCharacter = MyStore.Instance.FindProductCharacter ((eCharacterType)i);
				
				// A character with quantity 0 is offered itself, and its skins are not considered.
				if (productCharacter.Quantity == 0f) {
					
					skins.Add (new sGiftCharacter ((eCharacterType)i, eSkinType.skin0, false));

				} else {

					int skinCounter = 0;
					// Skins are capped at three and j starts at 1, so only skins 1 and 2 are ever
					// offered; a prefab with 5 OrderSkin entries checks skins 1 and 2, and one
					// with 2 entries checks only skin 1.
					if (players [i - 1].GetComponent<PlayerController> ().OrderSkin.Length > 3) {
						skinCounter = 3;
					} else {
						skinCounter = players [i - 1].GetComponent<PlayerController> ().OrderSkin.Length;
					}
					
					for (int j = 1; j < skinCounter; j++) {

						ProductCharacterSkin productCharacterSkin = MyStore.Instance.FindProductCharacterSkin ((eCharacterType)i, (eSkinType)j);
						
						if (productCharacterSkin.Quantity == 0f) {

							skins.Add (new sGiftCharacter ((eCharacterType)i, (eSkinType)j, true));
						}
					}
				}
			}
		}
		
		if (skins.Count > 0) {
			sDailyGift allocation = new sDailyGift ();
		
			// Every candidate, character or skin, has the same chance.
			sGiftCharacter characterSkins = skins [UnityEngine.Random.Range (0, skins.Count)];
		
			allocation.Character = characterSkins.character;
			if (!characterSkins.characterBuyed) {
				allocation.Gift = eDailyGift.character;
			} else {
				allocation.Gift = eDailyGift.skin;
				allocation.Skin = characterSkins.skin;
			}
			return allocation;
		}
		// With no character or skin left to give, a random surprise is returned.
		return CalcDailyGiftSurprise ();
	}

	public void giveDailyGift (sDailyGift gift)
	{
		switch (gift.Gift) {
		case eDailyGift.coin:
			// Coins are added to the coin Stock here, while giveSurprise goes through Give.
			MyStore.Instance.FindCoin ().Stock += gift.Quantity;
			break;
		case eDailyGift.ruby:
			MyStore.Instance.FindProduct ("keys").Quantity += gift.Quantity;
			break;
		case eDailyGift.surprise:
			if (gift.Surprise == eDailyGift.coin) {
				MyStore.Instance.FindCoin ().Stock += gift.Quantity;
			} else {
				if (gift.Surprise == eDailyGift.ruby) {
					MyStore.Instance.FindProduct ("keys").Quantity += gift.Quantity;
				} else {
					if (gift.Surprise == eDailyGift.board) {
						MyStore.Instance.FindProduct ("boards").Quantity += gift.Quantity;
					}
				}
			}
			break;
		case eDailyGift.board:
			// Boards, characters and skins are set to quantity 1 rather than added to, so giving
			// one twice still leaves 1.
			MyStore.Instance.FindProductBoard (gift.Board).Quantity = 1f;
			break;
		case eDailyGift.character:
			MyStore.Instance.FindProductCharacter (gift.Character).Quantity = 1f;
			break;
		case eDailyGift.skin:
			MyStore.Instance.FindProductCharacterSkin (gift.Character, gift.Skin).Quantity = 1f;
			break;
		}
		MyStore.Instance.Save ();
	}
	#endregion
}
