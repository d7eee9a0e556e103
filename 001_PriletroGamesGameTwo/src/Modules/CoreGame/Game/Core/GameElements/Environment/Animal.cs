/*
 * Unity component with no members of its own beyond MonoBehaviour.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment
{
    public class Animal : MonoBehaviour
    {
    }
}
