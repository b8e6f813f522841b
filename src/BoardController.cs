/*
 * Holds a board's type, icon and glow sprites, and builds animator overrides for it.
 * cargarAnimator wraps the given controller in a new AnimatorOverrideController and names it after
 * the source plus "override". For each entry whose character list contains the given character
 * number, it replaces that entry's original clip with its replacement clip.
 */
using UnityEngine;
using System;

public class BoardController : MonoBehaviour {

	#region atributos
	
	[Serializable]
	public class AnimationClipOverride {
		[Header("Character Type")]
		public int[] nroCharacter;
			
		[Header("Animations clips")]
		public AnimationClip original;
		public AnimationClip aReemplazar;
		
	
		public bool isAnimationsPlayer(int player){
			
			// Scans the list in order and returns true on the first match; an empty nroCharacter
			// array always gives false.
			foreach(int typePlayer in nroCharacter){
				
				if(typePlayer.Equals(player)){
					return true;
				}
			}
			
			return false;
		}
		
	}

	[SerializeField][Header("Botones menu")]
	public eBoardType _boardType;
	
	[SerializeField]
	public Sprite _iconTable;
	[SerializeField]
	public Sprite _glow_board;
	
	[SerializeField] [Header("Animaciones a Reemplazar")]
	public AnimationClipOverride[] _animationOverride;

	#endregion
	
	#region Metodos

	public Material getMaterials()
	{
		// Returns the sharedMaterial of the first child's renderer, or null when the board has no
		// children.
		foreach( Transform child in transform )
		{
			return child.renderer.sharedMaterial;
		}
		return null;
	}
	
	public RuntimeAnimatorController cargarAnimator(RuntimeAnimatorController runtimeAnimator,eCharacterType name){

		AnimatorOverrideController _anyController = new AnimatorOverrideController();
		_anyController.runtimeAnimatorController = runtimeAnimator;
		
		foreach (AnimationClipOverride anim in _animationOverride){

			// If two matching entries name the same original clip, the later entry's replacement
			// is the one kept.
			if(anim.isAnimationsPlayer((int)name)){
				_anyController[anim.original] = anim.aReemplazar;
			}
		}
		
		// Lo renombramos para mayor claridad:
		_anyController.name = runtimeAnimator.name + "override";
		
		return _anyController;
	}
	
	
	#endregion
}
