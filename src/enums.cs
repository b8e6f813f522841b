/*
 * Declares the shared enumerations for boards, characters, street pieces, game and character
 * states, power-ups, missions, rewards, scenes and daily gifts, plus the sDailyGift struct that
 * groups one gift's settings. These types hold no logic and only name integer values. Members
 * without an explicit number take 0, 1, 2 and so on in declaration order, so inserting one shifts
 * the value of every later member.
 */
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
	/// max equals the number of boards, board0 through board27, so it can serve as a loop or array
	/// bound.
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
	/// max equals the number of characters declared above it, eleven.
	/// </summary>
	max						= 11,
};


public enum eStreetType
{
	/// <summary>
	/// Values are explicit and not grouped by area, so a new street kind needs an unused number
	/// such as 24, not a slot beside its group.
	/// </summary>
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


public enum eGameState
{
	wait,
	play,
	pause,
	lose,
	tutorial,
	showcontinuar,
	showgameover,
	showreward,
};


public enum eCharacterState
{
	Wait,
	Init,
	InitGame,
	Idle,
	Running,
	Jumping,
	ShoesJumping,
	PogoJumping,
	JetPackJumping,
	Crouching,
	Falling,
	PreGround,
	Turning,
	Returning,
	Lose,
	Atrapa,
	LoseGame,
	Reward,
	ShowBoard,
	changeAnimation,
};


public enum ePowerUpType
{
	coin,
	shoes,
	pogo,
	jetpack,
	magnet,
	scoremultiplier,
	surprisebox,
	board,
};


public enum eSurpriseType
{
	coins1,
	coins2,
	coins3,
	coins4,
	coins5,
	boards1,
	boards2,
	boards3,
	boards4,
	boards5,
	keys1,
	keys2,
	keys3,
	keys4,
	keys5,
};


public enum eTutorialState
{
	ready,
	jump,
	crouch,
	turnleft,
	turnright,
	dobletap,
	finish,
};


public enum eScene
{
	none,
	mainmenu,
	store,
	pause,
	gameover,
	showscore,
	facebook,
	characterunlocked,
};


public enum eSkinType
{
	skin0				= 0,
	skin1				= 1,
	skin2				= 2,
	skinFree1Navidad	= 100,
	/// <summary>
	/// NONE is -1, outside the other values, but a default eSkinType is skin0, not NONE.
	/// </summary>
	NONE				= -1,
};


public enum eCarril
{
	left,
	center,
	right,
};


public enum eMissionState
{
	/// <summary>
	/// bloqued is 0, so a default mission state is bloqued.
	/// </summary>
	bloqued = 0,
	active,
	completed,
};


public enum eMissionRewardState
{
	bloqued = 0,
	active,
	rewarded,
};


public enum eMissionType
{
	score,
	coins,
	shoes,
	magnets,
	pogos,
	multipliers,
	surpriseboxs,
	boards,
	rubies,
	jumps,
	crouchs,
	sideBusCollision,
	sewers,
};


public enum eMissionReward
{
	coins,
	boards,
	rubies,
	multiplier,
};


public enum ePlayerLikeState
{
	Default = 0,
	rated,
};


public enum eDailyGift
{
	coin,
	ruby,
	board,
	surprise,
	character,
	skin,
};


/// <summary>
/// A default sDailyGift holds a coin gift with Quantity 0, board0, character0 and skin0.
/// </summary>
public struct sDailyGift
{
	public eDailyGift Gift;
	public eDailyGift Surprise;
	public int Quantity;
	public eBoardType Board;
	public eCharacterType Character;
	public eSkinType Skin;
};
