/*
 * Applies inspector-set discounts. At Start each board or character offer subtracts its value from
 * the matching MyStore product price; a skin of NONE targets the character itself, and any other
 * skin targets that skin's product. The lookup methods return the first matching discount, or 0 if
 * there is none.
 */
using UnityEngine;
using System.Collections.Generic;
using DebugWrapper;

public class OfferHandler : MonoBehaviour {



	[System.Serializable]
	private class OfferCharacter
	{
		[SerializeField]
		private eCharacterType _character;
		[SerializeField]
		private eSkinType _skinType;
		[SerializeField]
		private int _valueOffer;

		public eCharacterType Character{
			get{ return _character;}
			set{ _character = value;}
		}

		public eSkinType Skin{
			get{return _skinType;}
			set{_skinType=value;}
		}

		public int ValueOffer{
			get{return _valueOffer;}
			set{_valueOffer = value;}
		}
	}

	[System.Serializable]
	private class OfferBoard
	{
		[SerializeField]
		private eBoardType _board;

		[SerializeField]
		private int _valueOffer;

		public eBoardType Board{
			get{ return _board;}
			set{_board = value;}
		}

		public int ValueOffer{
			get{ return _valueOffer;}
			set{ _valueOffer = value;}
		}
	}

	[SerializeField]
	private List<OfferBoard> _boardOffer;

	[SerializeField]
	private List<OfferCharacter> _characterOffer;
	
	// Use this for initialization
	void Start () {

		foreach (OfferBoard ob in _boardOffer) {
			// Prices are reduced in place by the offer value: a price of 500 with an offer of 100
			// becomes 400.
			MyStore.Instance.FindProductBoard(ob.Board).Price -=  ob.ValueOffer;
		}

		foreach (OfferCharacter oc in _characterOffer) {
			if(oc.Skin == eSkinType.NONE)
			{
				MyStore.Instance.FindProductCharacter(oc.Character).Price -= oc.ValueOffer;
			}
			else{
				MyStore.Instance.FindProductCharacterSkin(oc.Character,oc.Skin).Price -= oc.ValueOffer;
			}
		}
	}

	/// <summary>
	/// Returns the discount amount rather than a flag; 0 means no offer.
	/// </summary>
	public int isOfferBoard(eBoardType board)
	{
		foreach (OfferBoard o in _boardOffer) {
			if(o.Board == board)
			{
				return o.ValueOffer;
			}
		}

		return 0;
	}

	public int isOfferCharacter(eCharacterType character,eSkinType skin)
	{
		foreach (OfferCharacter o in _characterOffer) {
			if(o.Character == character && o.Skin == skin)
			{
				return o.ValueOffer;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Matches only entries with skin NONE, so it returns the base character's discount and ignores
	/// skin offers.
	/// </summary>
	public int isOfferCharacter(eCharacterType character)
	{
		foreach (OfferCharacter o in _characterOffer) {
			if(o.Character == character && o.Skin == eSkinType.NONE)
			{
				return o.ValueOffer;
			}
		}
		
		return 0;
	}
}
