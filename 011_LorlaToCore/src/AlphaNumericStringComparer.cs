  using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace LorlaTo.Core
{
  /// <summary>
  /// Компаратор строк, учитывающий группы цифр. Например, строка "Document 2"
  /// при таком сравнении меньше строки "Document 100500", а при обычном - наоборот.
  /// </summary>
  public sealed class AlphaNumericStringComparer : IComparer<string>, IComparer
  {
    /// <summary>
    /// Компаратор, учитывающий регистр.
    /// </summary>
    public static readonly AlphaNumericStringComparer CaseSensitiveComparer = new AlphaNumericStringComparer(false);

    /// <summary>
    /// Компаратор без учета регистра.
    /// </summary>
    public static readonly AlphaNumericStringComparer IgnoreCaseComparer = new AlphaNumericStringComparer(true);

    /// <summary>
    /// Игнорировать регистр.
    /// </summary>
    readonly Boolean m_IgnoreCase;

    /// <summary>
    /// The constructor is private, so only the two static instances exist.
    /// </summary>
    private AlphaNumericStringComparer(Boolean ignoreCase = false)
    {
      m_IgnoreCase = ignoreCase;
    }

    #region IComparer Members
    /// <inheritdoc />
    public Int32 Compare(Object origin, Object target)
    {
      // This is the non-generic entry point. Anything other than two strings, including null, is
      // rejected here, unlike the generic overload.
      if (origin is String left && target is String right)
        return Compare(left, right);
      else
        throw new ArgumentException("Both arguments must be strings.");
    }
    #endregion

    #region IComparer<String> Members
    /// <inheritdoc />
    public Int32 Compare(String origin, String target)
    {
      var retval = 0;
      var i = 0;
      var j = 0;

      // A null string sorts before any non-null string, and two nulls are equal.
      if (origin == null || target == null)
        return Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);

      // Each pass takes one maximal run of digits or non-digits from each string, starting at i
      // and j, and compares the two runs. The loop stops at the first unequal run or when either
      // string runs out.
      for (; retval == 0 && i < origin.Length && j < target.Length; )
      {
        //Get Chunk
        var left = new Char[origin.Length - i]; var n = 0;
        do {left[n++] = origin[i++];}
        while (i < origin.Length && Char.IsDigit(origin[i]) == Char.IsDigit(left[0]));

        var right = new Char[target.Length - j]; var m = 0;
        do {right[m++] = target[j++];}
        while (j < target.Length && Char.IsDigit(target[j]) == Char.IsDigit(right[0]));

        var leftString  = new String(left, 0, n);
        var rightString = new String(right, 0, m);

        //Handling numeric chunks as digits, char chunks compared by common rules
        if (Char.IsDigit(leftString[0]) && Char.IsDigit(rightString[0]) 
          && Int64.TryParse(leftString, out var leftInt) && Int64.TryParse(rightString, out var rightInt))
          retval = leftInt.CompareTo(rightInt);
        else
          retval = String.Compare(leftString, rightString, CultureInfo.CurrentCulture, m_IgnoreCase ? CompareOptions.OrdinalIgnoreCase : CompareOptions.Ordinal);

      }

      // When all compared runs are equal, the string with no text left sorts first; if both have
      // run out, the shorter string sorts first. This also separates
      // "a01" from "a1", whose numeric runs compare equal.
      if (retval == 0)
        retval = (origin.Length - i) - (target.Length - j);
      if (retval == 0)
        retval = origin.Length - target.Length;

      return retval;
    }

    /// <summary>
    /// Сравнивает текстовые строки с учётом содержащихся в них чисел.
    /// </summary>
    /// <param name="origin">Первая строка.</param>
    /// <param name="target">Вторая строка.</param>
    /// <param name="ignoreCase">Игнорировать ли регистр символов.</param>
    /// <returns>Результат сравнения строк.</returns>
    public static Int32 Compare(String origin, String target, Boolean ignoreCase = false)
    {
      // This reuses the two shared instances, so no comparer is allocated per call.
      return ignoreCase ? IgnoreCaseComparer.Compare(origin, target) : CaseSensitiveComparer.Compare(origin, target);
    }
    #endregion
  }
}
