using System;

using BaseFramework.Core.Exceptions;



namespace BaseFramework {
  /// <summary>
  ///   Provides static methods that support operations involving hashing.
  /// </summary>
  public static class Hashing {
    /// <summary>
    ///   Creates a hash code from the specified array of <see cref="object"/>s.
    /// </summary>
    /// <param name="objects">
    ///   The objects from which to create the hash code.
    /// </param>
    /// <returns>
    ///   A hash code that is based upon the specified array of
    ///   <see cref="object"/>s.
    /// </returns>
    /// <remarks>
    ///   This method uses the values 17 and 23 as default values of the
    ///   <c>initial</c> and <c>factor</c> parameters.
    /// </remarks>
    public static Int32 Calc(params Object[] objects) {
      // Delegates with the fixed pair 17 and 23, so two calls with equal objects in the same order
      // give the same code.
      return CalcSpecial(17, 23, objects);
    }

    /// <summary>
    ///   Creates a hash code from the specified array of <see cref="object"/>s
    ///   using the specified multiplier and initial factor; see for more
    ///   information <see href="http://stackoverflow.com/a/5154580"/>.
    /// </summary>
    /// <param name="initial">
    ///   The initial factor value (can be any number).
    /// </param>
    /// <param name="factor">
    ///   The multiplier value (should be a prime number that doesn't divide
    ///   evenly into any HASH column value).
    /// </param>
    /// <param name="objects">
    ///   The objects from which to create the hash code.
    /// </param>
    /// <returns>
    ///   A hash code that is based upon the specified array of
    ///   <see cref="object"/>s.
    /// </returns>
    public static Int32 CalcSpecial(
      Int32    initial,
      Int32    factor ,
      params Object[] objects) {
      // With no objects, or only nulls, the result is just initial; Calc() gives 17.
      Int32 result = initial;

      // A null array is treated as empty rather than rejected.
      if(objects != null) {
        foreach(Object item in objects) {
          // Null items add nothing, so (a, null) and (a) hash alike, and order doesn't matter: (a,
          // b) equals (b, a). Overflow wraps silently in the default unchecked context.
          if(item != null)
            result += factor * item.GetHashCode();
        }
      }

      return result;
    }

    /// <summary>
    ///   Gets a random string. The string contains only lowercase hexadecimal
    ///   characters which are in range 0-9 and a-f.
    /// </summary>
    /// <param name="length">
    ///   The length of the random string. The allowed values are in range
    ///   0-32.
    /// </param>
    /// <returns>
    ///   The random string.
    /// </returns>
    /// <exception cref="ParameterException">
    ///   The <paramref name="length"/> isn't in range 0-32.
    /// </exception>
    public static String GetRandomString(Int32 length = 32) {
      if((length < 0) || (32 < length)) {
        throw new ParameterException(
          "length", length);
      }

      // The "N" format gives exactly 32 hex digits with no hyphens, which is why 32 is the upper
      // bound; a length of 0 gives an empty string.
      return (Guid.NewGuid().ToString("N").Substring(0, length));
    }
  }
}
