/*
 * Binds a tuning menu's input fields to the game settings held by the GameController. When the
 * component is enabled, it fills the camera velocity, camera acceleration, air control and jump
 * force fields from the current settings. The parsing handlers run float.TryParse on their text
 * and, on success, write the number straight into the matching setting. Unparsable text leaves
 * that setting unchanged.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input
{
	public class MenuController : MonoBehaviour
	{
		public GameController controller;
		public Canvas canvas;

		public InputField CameraVelocityInput;
		public InputField CameraAcccelerationInput;

		public InputField BallMaxVelocityXInput;
		public InputField BallMaxVelocityYInput;
		public InputField BallMaxVelocityZInput;
		public InputField MaxBackwardsVelocityInput;

		public InputField AirControlFactorXInput;
		public InputField AirControlFactorYInput;
		public InputField AirControlFactorZInput;
		public InputField JumpForceInput;

		public InputField ForceMultiplierXInput;
		public InputField ForceMultiplierYInput;
		public InputField ForceMultiplierZInput;

		public Slider MaxSwypeLengthSlider;
		public InputField MaxSwypeForceInput;

		public Button ApplyButton;


		public void OnApplyButton(){
			// Only hides the menu; the field handlers have already written their values, so
			// nothing is applied here.
			canvas.gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs on every enable, so reopened fields show the current values. Appending "" turns
		/// each float into its string form, and only the Z parts of the camera vectors are shown.
		/// </summary>
		void OnEnable(){

			// Camera
			CameraVelocityInput.text = controller.GameSettings.Camera.StartVelocity.z + "";
			CameraAcccelerationInput.text = controller.GameSettings.Camera.Acceleration.z + "";

			// Air Control
			AirControlFactorXInput.text = controller.GameSettings.Ball.AirControlFactor + "";
			JumpForceInput.text = controller.GameSettings.Ball.JumpForce + "";
		}

		public void OnJumpForceInput (string s)
		{
			float newValue;
			// The overload without a culture parses with the current culture. On failure, such as
			// "abc" or an empty string, JumpForce keeps its previous value.
			if(float.TryParse(s, out newValue))
			{
				controller.GameSettings.Ball.JumpForce = newValue;
			}
		}

		public void OnMaxSwypeLengthSlider ()
		{

		}

		public void OnCameraVelocityInput (string s)
		{
			float newValue;
			if(float.TryParse(s, out newValue))
			{
				// Writes only the Z component; X and Y of the start velocity stay as they were.
				controller.GameSettings.Camera.StartVelocity.z = newValue;
			}
		}

		public void OnCameraAccelerationInput (string s)
		{
			float newValue;
			if(float.TryParse(s, out newValue))
			{
				controller.GameSettings.Camera.Acceleration.z = newValue;
			}
		}

		public void OnBallMaxVelocityXInput (string s)
		{
		}

		public void OnBallMaxVelocityYInput (string s)
		{
		}

		public void OnBallMaxVelocityZInput (string s)
		{
		}

		public void OnMaxBackwardsVelocityInput (string s)
		{
		}

		public void OnAirControlyXInput (string s)
		{
			float newValue;
			if(float.TryParse(s, out newValue))
			{
				// This one X field sets the whole air control factor, which OnEnable also reads
				// back as a single number.
				controller.GameSettings.Ball.AirControlFactor = newValue;
			}
		}

		public void OnAirControlYInput (string s)
		{
		}

		public void OnAirControlZInput (string s)
		{
		}

		public void OnForceMultiplierXInput (string s)
		{
			float newValue;
			if(float.TryParse(s, out newValue))
			{
			}
		}

		public void OnForceMultiplierYInput (string s)
		{
			float newValue;
			if(float.TryParse(s, out newValue))
			{
			}
		}

		public void OnForceMultiplierZInput (string s)
		{
			float newValue;
			if(float.TryParse(s, out newValue))
			{
			}
		}

	}
}
