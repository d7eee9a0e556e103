using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    /// <summary>
    /// The ControlPadSettings define the area in the bottom of the screen. Its height is in relation to the
    /// size of the screen. The width is in pixel is dependant on the screen width but has an upper bound,
    /// defined by the MaxAbsoluteWidth. 
    /// </summary>
    [System.Serializable]
    public struct ControlPadSettings
    {
        /// <summary>
        /// The MaxAbsoluteWidth defines the upper bounds in pixels for the 
        /// control pad on bigger displays.
        /// </summary>
        public float MaxAbsoluteWidthInCentimeters;
        public int MaxAbsoluteWidth{get{return (int)((MaxAbsoluteWidthInCentimeters /  2.54f) * DPI);}}

        /// <summary>
        /// The relative height in relation to the screens height
        /// </summary>
        public float RelativeHeight;

        /// <summary>
        /// The minimum absolut border with in centimeters. 
        /// </summary>
        public float MinAbsoluteBorderWidthCentimeters;
        public int MinAbsoluteBorderWidth{get{return (int)((MinAbsoluteBorderWidthCentimeters / 2.54f) * DPI);}}

        /// <summary>
        /// The width of the border to the left and right in relation to the width of the screen
        /// </summary>
        public float RelativeBorderWidth;

        /// <summary>
        /// The dpi (dots per inch) for mobile devices. If the property returns 0 (wich is the case for the
        /// unity editor, it falls back to 100)
        /// </summary>
        private float DPI{get{return Screen.dpi == 0 ? 100f: Screen.dpi;}}

    }
}
