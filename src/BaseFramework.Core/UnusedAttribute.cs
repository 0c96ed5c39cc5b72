using System;



namespace BaseFramework.Core {
  /// <summary>
  ///   Represents an attribute that can be used to mark objects which are not
  ///   used in a program.
  /// </summary>
  [AttributeUsage(AttributeTargets.All,
                  AllowMultiple = false, Inherited = false)]
  public class UnusedAttribute : Attribute {}
}
