/*
 * Turns an AccessPointType into its short text label, such as "ad-hoc"; any other value throws
 * ParameterException.
 */
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	public static class AccessPointTypeHelpers
	{
		public static string Format(AccessPointType type)
		{
			switch (type)
			{
				case AccessPointType.Any: return "any";
				case AccessPointType.Infrastructure: return "managed";
				case AccessPointType.AdHoc: return "ad-hoc";
				default: throw new ParameterException("type", type);
			}
		}
	}
}
