/*
 * Swaps a GameObject's renderers onto a cloned material that uses a different shader, and swaps
 * them back. RegisterMaterial records the first renderer's shared material as the original, makes
 * one clone with the requested shader, and caches the renderer list. SetMaterial assigns a
 * material to every cached renderer, and RevertMaterial restores the original and destroys the
 * clone. The three dictionaries use the same GameObject keys and are added to and removed from
 * together. Registering an object again with a different shader reverts it first.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class MaterialCacheManager : SingletonMB<MaterialCacheManager>
{
	#region Constant

	public const string SHADER_GRAY_ALPHA		= "QUALETRO/MobileGrayAlpha";
	public const string SHADER_GRAY_SCALE_VERT	= "QUALETRO/MobileGrayscaleVert";
	public const string SHADER_WHITE			= "QUALETRO/MobileWhite";
	public const string SHADER_UNLIT_ALPHA		= "QUALETRO/Unlit Alpha";

	#endregion

	#region Variable

	/// <summary>
	/// Stores only the first renderer's shared material, so a revert puts this one material on
	/// every renderer, even children that used other materials before.
	/// </summary>
	private Dictionary<GameObject, Material> originMaterials = new Dictionary<GameObject,Material>();
	private Dictionary<GameObject, Material> clonedMaterials = new Dictionary<GameObject,Material>();
	/// <summary>
	/// Holds the renderers found at registration; renderers added to the hierarchy later are not
	/// switched.
	/// </summary>
	private Dictionary<GameObject, List<Renderer>> renderers = new Dictionary<GameObject,List<Renderer>>();

	#endregion

	#region Method

	public void SetGray( GameObject target )
	{
		// 자기 스타일 처리
		var rndList = target.transform.GetComponentsInChildren<Renderer>();

		if( rndList.Length == 0 )
			return;

		// RegisterMaterial's result is ignored because the renderer check above ensures a clone
		// exists afterwards, whether it was already registered with this shader or newly
		// registered.
		RegisterMaterial( target, SHADER_GRAY_SCALE_VERT );
		SetMaterial( target, clonedMaterials[ target ] );
	}

	public void SetBrightness( GameObject target, float rate )
	{
		// 자기 스타일 처리
		var rndList = target.transform.GetComponentsInChildren<Renderer>();

		if( rndList.Length == 0 )
			return;

		RegisterMaterial( target, SHADER_UNLIT_ALPHA );
		// Brightness is set on the cached clone, so repeated calls keep changing the same
		// material.
		clonedMaterials[ target ].SetBrightness( rate );
		SetMaterial( target, clonedMaterials[ target ] );
	}

	public void SetWhite( GameObject target, float alpha )
	{
		// 자기 스타일 처리
		var rndList = target.transform.GetComponentsInChildren<Renderer>();

		if( rndList.Length == 0 )
			return;

		RegisterMaterial( target, SHADER_WHITE );
		clonedMaterials[ target ].SetAlpha( alpha );
		SetMaterial( target, clonedMaterials[ target ] );
	}

	public void SetAlpha( GameObject target, float alpha )
	{
		// Short-circuit: an object already registered with any shader keeps its current clone, so
		// the alpha goes onto that shader (for example after SetGray). Only an unregistered object
		// gets a gray-alpha clone.
		if( false == clonedMaterials.ContainsKey( target ) && false == RegisterMaterial( target, SHADER_GRAY_ALPHA ) )
			return;

		// An alpha of 1 or more shows the original material but keeps the registration, so the
		// clone is reused on the next call.
		if( 1f <= alpha )
		{
			SetMaterial( target, originMaterials[ target ] );
		}
		else
		{
			clonedMaterials[ target ].SetAlpha( alpha );
			SetMaterial( target, clonedMaterials[ target ] );
		}
	}

	public void RevertMaterial( GameObject target )
	{
		// Unregistered or null targets make this a no-op, so calling it twice does nothing the
		// second time.
		if( null == target || false == originMaterials.ContainsKey( target ) )
			return;

		var originMat = originMaterials[ target ];
		var rendList = renderers[ target ];
		// Only the first renderer is compared; if it already shows the original, the loop is
		// skipped.
		var current = rendList[ 0 ].sharedMaterial;

		if( current != originMat )
		{
			for( int i = 0; i < rendList.Count; i++ )
				rendList[ i ].sharedMaterial = originMat;
		}

		originMaterials.Remove( target );
		renderers.Remove( target );
		var clonedMat = clonedMaterials[ target ];
		clonedMaterials.Remove( target );
		Destroy( clonedMat );
	}

	private bool RegisterMaterial( GameObject target, string shaderName )
	{
		if( clonedMaterials.ContainsKey( target ) )
		{
			// Matches by shader name; the same shader returns false and leaves the existing clone
			// in place.
			if( clonedMaterials[ target ].shader.name == shaderName )
				return false;
			else
				RevertMaterial( target );
		}

		List<Renderer> rendList = new List<Renderer>( target.transform.GetComponentsInChildren<Renderer>() );

		if( rendList.Count == 0 )
			return false;

		// Dictionary.Add throws on duplicate keys; the revert above has removed any earlier
		// entries.
		originMaterials.Add( target, rendList[ 0 ].sharedMaterial );
		Material clonedMat = new Material( rendList[ 0 ].sharedMaterial );
		clonedMat.name = string.Format( "{0}_Clone", clonedMat.name );
		clonedMat.shader = Shader.Find( shaderName );
		clonedMaterials.Add( target, clonedMat );
		renderers.Add( target, rendList );
		return true;
	}

	private void SetMaterial( GameObject target, Material mat )
	{
		var rendList = renderers[ target ];

		// Only the first renderer is checked, on the assumption that all cached renderers share
		// one material.
		if( rendList[ 0 ].sharedMaterial == mat )
			return;
		
		for( int i = 0; i < rendList.Count; i++ )
			rendList[ i ].sharedMaterial = mat;
	}
	#endregion
}
