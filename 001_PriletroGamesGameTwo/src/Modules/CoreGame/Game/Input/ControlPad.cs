using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input
{
	public class ControlPad
    {
        public Rect ScreenRect;
        public Vector2 RelativeSize;
        
		private float minScreenX;
		private float maxScreenX;

		public ControlPad(float minScreenX, float maxScreenX)
		{
			this.minScreenX = minScreenX;
			this.maxScreenX = maxScreenX;
		}

        /// <summary>
        /// Converts the point on the mobile device to a point on the real screen
        /// </summary>
        /// <param name="screenPosition">Screen position.</param>
        public Vector3 ConvertScreenToControlPadPoint(Vector3 screenPosition)
		{
            screenPosition.x = Mathf.Clamp(screenPosition.x, ScreenRect.min.x, ScreenRect.max.x);

			Vector3 newPoint 	= new Vector3(screenPosition.x, screenPosition.y, screenPosition.z);
            newPoint.x 			= MathUtils.ConvertToRange(screenPosition.x, ScreenRect.min.x, ScreenRect.max.x, minScreenX, maxScreenX); 

			return newPoint;
        } 

        /// <summary>
        /// Calculates the swipe area from the screen
        /// </summary>
        /// <returns>The area.</returns>
        /// <param name="settings">Settings.</param>
        public static ControlPad CalculateControlPad(ControlPadSettings settings, float minScreenX, float maxScreenX)
		{
			ControlPad t = new ControlPad(minScreenX, maxScreenX);

			// Get the height
            float height = Screen.height * settings.RelativeHeight;

			// Get the screeen width in absolute pixels
            float width = Screen.width * settings.RelativeBorderWidth;

			// Check if it is too small in absolute terms
            if(width < settings.MinAbsoluteBorderWidth)
            {
                width = settings.MinAbsoluteBorderWidth;
            }

			// Check if the screen width is to high in screen proportions and too close to the center
            if(Screen.width > settings.MaxAbsoluteWidth)
            {
                float leftoverWidth = Screen.width - settings.MaxAbsoluteWidth;
                if(leftoverWidth > width) 
                {
                    width = 0;
                }
            }   		        

			// Full area size
            var size = new Vector2();

			// Calculate rel border width
            float relBorderWidth = width / Screen.width;

			if(Screen.width > settings.MaxAbsoluteWidth)
            {
        		size = new Vector2(settings.MaxAbsoluteWidth, height);
            }
            else
            {
				//The full area is corrected by the Border coefficient
                float relRegionSize = settings.MaxAbsoluteWidth / Screen.width;
                size = new Vector2(Screen.width * relRegionSize, height);
            }

			//Make room for borders
            size.x = size.x * (1 - relBorderWidth);

            t.RelativeSize.x = size.x / Screen.width;
            t.RelativeSize.y = size.y / Screen.height;

			//Make room for the borders and center the area
            var start = new Vector2(Screen.width / 2f - size.x / 2, 0); 

			t.ScreenRect = new Rect(start, size);

			return t;
        }
    }
}
