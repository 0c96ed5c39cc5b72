using System;

namespace BaseFramework.Extensions
{
	public static class CommonExtensions
	{
		/// <summary>
		/// True when the value is one of the named members of its enumeration.
		/// </summary>
		public static bool IsDefined<T>(this T value) where T : struct, Enum
		{
			return (Enum.IsDefined(typeof(T), value));
		}

		/// <summary>
		/// Runs the action on the object unless it is null.
		/// </summary>
		public static void Maybe<T>(this T o, Action<T> action) where T : class
		{
			if (o != null)
				action(o);
		}

		/// <summary>
		/// True when the object is not null.
		/// </summary>
		public static bool IsNotNull<T>(this T o) where T : class
		{
			return (o != null);
		}
	}
}
