/*
 * Inherits all GroundMaterial behaviour unchanged and only gives the component its own type.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Materials.GroundMaterials
{
    class SandGroundMaterial : GroundMaterial
    {
    }
}
