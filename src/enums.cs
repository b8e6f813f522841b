using UnityEngine;

public enum eBoardType
{
	board0      = 0,
	board1      = 1,
	board2      = 2,
	board3      = 3,
	board4      = 4,
	board5      = 5,
	board6      = 6,
	board7      = 7,
	board8      = 8,
	board9      = 9,
	board10     = 10,
	board11     = 11,
	board12     = 12,
	board13     = 13,
	board14     = 14,
	board15     = 15,
	board16     = 16,
	board17     = 17,
	board18     = 18,
	board19     = 19,
	board20     = 20,
	board21     = 21,
	board22     = 22,
	board23     = 23,
	board24     = 24,
	board25     = 25,
	board26     = 26,
	board27     = 27,
	/// <summary>
	/// max is the board count, 28 for board0 to board27, and not a board itself; a new board takes
	/// 28 and max moves up.
	/// </summary>
	max			= 28,
};


public enum eCharacterType
{
	character0      		= 0,
	character1      		= 1,
	character2      		= 2,
	character3      		= 3,
	character4      		= 4,
	character5      		= 5,
	characterExtraterrestre = 6,
	characterPirata      	= 7,
	characterHindu      	= 8,
	character9      		= 9,
	character10      		= 10,
	/// <summary>
	/// max counts the characters, 11, and must stay one past the last character.
	/// </summary>
	max						= 11,
};


public enum eStreetType
{
	city 				= 0,
	bridgeMiddle 		= 1,
	tunnel 				= 2,
	forest 				= 3,
	beach 				= 4,
	forestFractured 	= 5,
	cityFirst 			= 6,
	subwaySewerFirst 	= 7,
	subwayStreetFirst 	= 8,
	tutorial 			= 9,
	subwaySewerMiddle 	= 10,
	subwaySewerLast 	= 11,
	subwayStreetMiddle 	= 12,
	subwayStreetLast 	= 13,
	bridgeFirst 		= 14,
	bridgeLast 			= 15,
	parkFirst 			= 16,
	parkMiddle 			= 17,
	parkLast 			= 18,
	subteFirst 			= 19,
	subteMiddle 		= 20,
	subteLast 			= 21,
	beachLast 			= 22,
	test				= 23,
};
