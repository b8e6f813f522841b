/*
 * Tracks which promoted boards and characters have already been shown, moving each from its
 * inspector-set promoted list to a shown list. The shown lists are stored in PlayerPrefs as enum
 * values joined with "/". Start reloads them, so items shown in earlier sessions drop out of the
 * promoted lists. Callers query the promoted lists to decide whether an offer is still pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PromotionHandler : MonoBehaviour 
{
	[SerializeField] List<eBoardType> m_promotedBoards;
	List<eBoardType> m_showedBoards;
	[SerializeField] List<eCharacterType> m_promotedCharacters;
	List<eCharacterType> m_showedCharacters;
	
	void Start() 
	{
		loadCharacters();
		loadBoards();
    }
	
	/// <summary>
	/// The string is built from every shown board, e.g. boards 2 and 5 become "2/5/" and then "2/5"
	/// once the trailing slash is cut.
	/// </summary>
	public void saveBoards() {
		PlayerPrefs.SetString("OfferBoards", string.Empty);
		
		string boards = string.Empty;
		foreach (eBoardType board in  m_showedBoards)
		{
			boards = boards + ( (int)board ) + "/";
		}
		boards = boards.Substring(0, boards.Length-1);
		
		PlayerPrefs.SetString("OfferBoards", boards);
	}
	
	public void saveCharacters() {
		PlayerPrefs.SetString("OfferCharacters", string.Empty);
		
		string characters = string.Empty;
		foreach (eCharacterType character in  m_showedCharacters)
		{
			characters = characters + ( (int)character ) + "/";
		}
		characters = characters.Substring(0, characters.Length-1);
		
		PlayerPrefs.SetString("OfferCharacters", characters);
	}
	
	void loadCharacters() {
		if (m_showedCharacters == null) {
			m_showedCharacters = new List<eCharacterType>();
		}

		string characters = PlayerPrefs.GetString("OfferCharacters");
		string[] charactersArray = characters.Split('/');
		
		// Splitting an empty or missing value gives one empty entry, which this check treats as
		// nothing saved.
		if (charactersArray[0] != string.Empty) {
			for (int i = 0; i < charactersArray.Length; i++) {
				eCharacterType character = (eCharacterType)( int.Parse(charactersArray[i]) );
				// Only values still in the promoted list move over, so a saved value that is not
				// promoted, or a repeated one, is dropped.
				if ( m_promotedCharacters.Remove(character) ) 
				{
					m_showedCharacters.Add( character );
				}
			}
		}
	}
	
	void loadBoards() {
		if (m_showedBoards == null) {
			m_showedBoards = new List<eBoardType>();
		}
		
		string boards = PlayerPrefs.GetString("OfferBoards");
		string[] boardsArray = boards.Split('/');
		
		if (boardsArray[0] != string.Empty) {
			for (int i = 0; i < boardsArray.Length; i++) {
				eBoardType board = (eBoardType)( int.Parse(boardsArray[i]) );
				if ( m_promotedBoards.Remove(board) ) 
				{
					m_showedBoards.Add( board );
				}
			}
		}
	}
	
	/// <summary>
	/// Saving happens only when the board was still promoted, so repeat calls do not rewrite
	/// PlayerPrefs.
	/// </summary>
	public void BoardShowed(eBoardType board) {
		if ( m_promotedBoards.Remove(board) ) {
			m_showedBoards.Add( board );
			saveBoards();
		}		
	}
	
	public void CharacterShowed(eCharacterType character) {
		if ( m_promotedCharacters.Remove(character) ) {
			m_showedCharacters.Add( character );
			saveCharacters();
		}		
	}
	
	/// <summary>
	/// True means the board is still promoted and has not been shown yet.
	/// </summary>
	public bool isShowBoard(eBoardType board) {
		foreach (eBoardType tablero in m_promotedBoards)
		{
			if (tablero == board) {
				return true;
			}
		}
		return false;
	}
	
	public bool isShowCharacter(eCharacterType character) {
		foreach (eCharacterType personaje in m_promotedCharacters)
		{
			if (personaje == character) {
				return true;
			}
		}		
		return false;
	}
	
	public bool existsOfferBoard() {
		return m_promotedBoards.Count > 0 ? true : false;
	}
	
	public bool existsOfferCharacter() {
		return m_promotedCharacters.Count > 0 ? true : false;
	}

	/// <summary>
	/// Needs at least one promoted character; existsOfferCharacter tells whether there is one.
	/// </summary>
	public eCharacterType firstCharacterPromotion ()
	{
		return m_promotedCharacters [0];
	}
}
