using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Helpers
{
    /// <summary>
    /// Provides a methods to work with <see cref="AccessPointType"/>.
    /// </summary>
    public static class AccessPointTypeHelpers
    {
        /// <summary>
        /// Returns the string similar to real-life description of the specified <see cref="AccessPointType"/>.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointType"/>.</param>
        /// <returns>The string formatted value.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="AccessPointType"/>.</exception>
        public static string Format(this AccessPointType type)
        {
            // Infrastructure is shown as "managed". Values outside the enum throw.
            switch (type)
            {
                case AccessPointType.Any:
                    return "any";
                case AccessPointType.Infrastructure:
                    return "managed";
                case AccessPointType.AdHoc:
                    return "ad-hoc";
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }
    }
}
