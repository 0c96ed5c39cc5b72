/*
 * Combines hash codes by adding factor times each non-null object's hash to a seed, and makes
 * random hex strings.
 */
using System;
namespace BaseFramework
{
	public static class Hashing
	{
		public static int Calc(params object[] objects)
		{
			return (CalcSpecial(17, 23, objects));
		}

		public static int CalcSpecial(int initial, int factor, params object[] objects)
		{
			var result = initial;

			if (objects != null)
			{
				foreach (var o in objects)
				{
					if (o != null)
						result += (factor * o.GetHashCode());
				}
			}

			return (result);
		}

		public static string GetRandomString(int length = 32)
		{
			if (length < 0 || 32 < length)
				throw new Exceptions.ParameterException(nameof(length), length);

			// The "N" format gives 32 hex digits, which sets the upper limit; a length of 0 gives
			// an empty string.
			return (Guid.NewGuid().ToString("N").Substring(0, length));
		}
	}
}
