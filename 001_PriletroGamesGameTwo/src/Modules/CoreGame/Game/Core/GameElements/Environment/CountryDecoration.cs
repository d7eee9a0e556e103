/*
 * Applies a ball texture and a country-border texture to three inspector-assigned renderer groups.
 * The first group gets the ball texture, and the second gets the border texture. Each renderer in
 * the third group must have at least two material slots: slot 0 takes the ball texture and slot 1
 * the border texture.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment
{
	public class CountryDecoration : MonoBehaviour {
		public MeshRenderer[] BallMaterials;
		public MeshRenderer[] CountryBorderMaterials;
		public MeshRenderer[] BallCountryBorderMaterial;

		/// <summary>
		/// Using .material and .materials gives each renderer its own material instances, so other
		/// objects sharing those materials keep their textures.
		/// </summary>
		public void SetTextures( Texture ballTexture , Texture countryBorderTexture ) {
			foreach ( var meshRenderer in BallMaterials ) {
				meshRenderer.material.mainTexture = ballTexture;
			}
			foreach ( var meshRenderer in CountryBorderMaterials ) {
				meshRenderer.material.mainTexture = countryBorderTexture;
			}
			foreach ( var meshRenderer in BallCountryBorderMaterial ) {
				// A renderer with fewer than two materials is logged and skipped, and the rest are
				// still processed.
				if ( meshRenderer.materials.Length < 2 ) {
					Debug.LogError( string.Format( "{0} Material for Decoration Object has less than 2 Textures. (Should be BallTexture and CountryBorder Texture" , meshRenderer ) );
					continue;
				}
				meshRenderer.materials[0].mainTexture = ballTexture;
				meshRenderer.materials[1].mainTexture = countryBorderTexture;
			}
		}
	}
}
