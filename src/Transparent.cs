/*
 * Forces the alpha of this object's renderer, up to three TextMeshes and a list of renderers to
 * _alpha every frame, keeping each color's RGB. With _sharedMaterial set it writes to the shared
 * material, so every object using that material fades too; otherwise it writes to each renderer's
 * own material instance. The object must have its own renderer.
 */
using UnityEngine;

public class Transparent : MonoBehaviour 
{
	[SerializeField]
	TextMesh _text;
	[SerializeField]
	TextMesh _text2;
	[SerializeField]
	TextMesh _text3;
	[SerializeField]
	Renderer[] _renderers;
	
	[SerializeField]
	bool _sharedMaterial;
	
	/// <summary>
	/// Scratch color reused for each read-modify-write of a material color.
	/// </summary>
	Color _color;
	
	[SerializeField]
	float _alpha = 1f;
	
	public float Alpha
	{
		get
		{
			return _alpha;
		}
		set
		{
			_alpha = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Start resets the alpha to 1 whatever the inspector holds, so another value only sticks
		// when set through Alpha after Start.
		_alpha = 1.0f;
	}
	// Update is called once per frame
	void Update () 
	{
		if(!_sharedMaterial)
		{
			_color = renderer.material.color;
			_color.a = _alpha;
			renderer.material.color = _color;
			
			if(_text)
			{
				
				_color = _text.renderer.material.color;
				_color.a = _alpha;
				_text.renderer.material.color = _color;
			}
			if(_text2)
			{
				
				_color = _text2.renderer.material.color;
				_color.a = _alpha;
				_text2.renderer.material.color = _color;
			}
		if(_text3)
			{
				_color = _text3.renderer.material.color;
				_color.a = _alpha;
				_text3.renderer.material.color = _color;
			

			}
			if(_renderers != null)
			{
				foreach(Renderer r in _renderers)
				{
					_color = r.material.color;
					_color.a = _alpha;
					r.material.color = _color;
				}
			}
        }
		else
		{
			_color = renderer.sharedMaterial.color;
			_color.a = _alpha;
			renderer.sharedMaterial.color = _color;
			
			
			if(_text)
			{
				
				_color = _text.renderer.sharedMaterial.color;
				_color.a = _alpha;
				_text.renderer.sharedMaterial.color = _color;
			}
			if(_text2)
			{
				

				_color = _text2.renderer.sharedMaterial.color;
				_color.a = _alpha;
				_text2.renderer.sharedMaterial.color = _color;

			}
			if(_text3)
			{
				
				_color = _text3.renderer.sharedMaterial.color;
				_color.a = _alpha;
				_text3.renderer.sharedMaterial.color = _color;
				

			}
			
			foreach(Renderer r in _renderers)
			{
				_color = r.sharedMaterial.color;
				_color.a = _alpha;
				r.sharedMaterial.color = _color;
			}
		}
	}
}
