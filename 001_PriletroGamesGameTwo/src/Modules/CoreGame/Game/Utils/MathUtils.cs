/*
 * Helpers that remap values from one range to another, tilt a list of points about the x axis and
 * turn a swipe length into a force that does not depend on screen size. The Vector3 overloads
 * apply the float versions to x, y and z separately, and ConvertToRange builds on Normalize.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils
{
    /*
     * A collection of helpful functions for vector transform operations
     */

    public static class MathUtils
    {
        public static Vector3 ConvertToRange(Vector3 original, Vector3 sourceRangeMinimum, Vector3 sourceRangeMaximum, Vector3 targetRangeMinimum, Vector3 targetRangeMaximum)
        {
            return new Vector3(
                    ConvertToRange(original.x, sourceRangeMinimum.x, sourceRangeMaximum.x, targetRangeMinimum.x, targetRangeMaximum.x),
                    ConvertToRange(original.y, sourceRangeMinimum.y, sourceRangeMaximum.y, targetRangeMinimum.y, targetRangeMaximum.y),
                    ConvertToRange(original.z, sourceRangeMinimum.z, sourceRangeMaximum.z, targetRangeMinimum.z, targetRangeMaximum.z));
        }

        /// <summary>
        /// Maps the value onto 0..1 within the source range, then stretches that onto the target
        /// range, with no clamping. Example: 5 in 0..10 mapped to 100..200 gives 0.5, then 150,
        /// while 15 gives 250.
        /// </summary>
        public static float ConvertToRange(float original, float sourceRangeMinimum, float sourceRangeMaximum, float targetRangeMinimum, float targetRangeMaximum)
        {
            var normalizedValue = Normalize(original, sourceRangeMinimum, sourceRangeMaximum);
            normalizedValue = normalizedValue * (targetRangeMaximum - targetRangeMinimum) + targetRangeMinimum;
            return normalizedValue;
        }

        public static Vector3 Normalize(Vector3 original, Vector3 rangeMinimum, Vector3 rangeMaximum)
        {
            return new Vector3(
                Normalize(original.x, rangeMinimum.x, rangeMaximum.x),
                Normalize(original.y, rangeMinimum.y, rangeMaximum.y),
                Normalize(original.z, rangeMinimum.z, rangeMaximum.z));
        }

        /// <summary>
        /// Gives 0 at the minimum and 1 at the maximum, and values outside go below 0 or above 1.
        /// Equal bounds divide by zero, which gives infinity or NaN.
        /// </summary>
        public static float Normalize(float original, float rangeMinValue, float rangeMaxValue)
        {
            return (original - rangeMinValue) / (rangeMaxValue - rangeMinValue);
        }

        /// <summary>
        /// The input is clamped to 0..oldRangeMax first, so the result stays within 0..newRangeMax.
        /// Example: 15 with 10 and 4 clamps to 10, then gives 1, then 4.
        /// </summary>
        public static float AdaptToNewRange(float inputValue, float oldRangeMax, float newRangeMax)
        {
            float retVal = Mathf.Clamp(inputValue, 0, oldRangeMax);
            retVal /= oldRangeMax;
            retVal *= newRangeMax;
            return retVal;
        }

        /// <summary>
        /// Rotates each point's y about the x axis by angle degrees into the y-z plane; x is kept
        /// and the incoming z is dropped. Example: y 2 at 90 degrees becomes y near 0 and z 2.
        /// </summary>
        public static System.Collections.Generic.List<Vector3> TiltBy(System.Collections.Generic.List<Vector3> points, float angle)
        {
            angle = angle * Mathf.Deg2Rad;
            var rotatedPoints = new Vector3[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                var v3 = new Vector3();
                v3.y = points[i].y * Mathf.Cos(angle);
                v3.z = points[i].y * Mathf.Sin(angle);
                v3.x = points[i].x;
                rotatedPoints[i] = v3;
            }
            return new System.Collections.Generic.List<Vector3>(rotatedPoints);
        }

        public static float CalculateForceBasedOnResolution(float magnitude, float swypeLengthForMaxForce, float maxForce)
        {
            swypeLengthForMaxForce = Mathf.Clamp01(swypeLengthForMaxForce);
            // Uses the longer screen side in pixels. Example: at 1920 by 1080 with a fraction of
            // 0.5, a full force needs 960 pixels, so a 480 pixel swipe gives half of maxForce.
            float screenDimension = Mathf.Max(Screen.height, Screen.width);
            float distanceForMaxForce = screenDimension * swypeLengthForMaxForce;
            float originalForceConverted = Mathf.Clamp(magnitude, 0, distanceForMaxForce);
            originalForceConverted /= distanceForMaxForce;
            originalForceConverted *= maxForce;
            return originalForceConverted;
        }
    }
}
