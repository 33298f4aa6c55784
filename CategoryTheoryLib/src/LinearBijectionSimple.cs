/*
 * Converts a float between two ranges in both directions. The value is first expressed relative to
 * its source range with Helper.BackInterpolate, and that result is placed into the target range
 * with Helper.Interpolate. The two methods use the same four bounds with the ranges' roles
 * swapped, and they read the public fields on each call, so changing a bound affects later
 * mappings at once.
 */
using UtilsLib;

namespace CategoryTheoryLib
{
	public class LinearBijectionSimple
	{
		public float Space1Start;
		public float Space1End;
		public float Space2Start;
		public float Space2End;
		
		public LinearBijectionSimple (float space1Start, float space1End, float space2Start, float space2End)
		{
			Space1Start = space1Start;
			Space1End = space1End;
			Space2Start = space2Start;
			Space2End = space2End;
		}

		public float MapToSpace2(float space1Value)
		{
			return Helper.Interpolate (
				Helper.BackInterpolate (space1Value, Space1Start, Space1End),
				Space2Start,
				Space2End);
		}
		
		public float MapToSpace1(float space2Value)
		{
			return Helper.Interpolate (
				Helper.BackInterpolate (space2Value, Space2Start, Space2End),
				Space1Start,
				Space1End);
		}
	}
}
