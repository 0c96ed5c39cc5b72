/*
 * An ARGB color value with byte channels, value equality and #AARRGGBB text output. The
 * three-argument Create fills alpha with 255, while Default leaves every channel at zero, alpha
 * included.
 */
using System;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// An ARGB color.
	/// </summary>
	public struct Color : IEquatable<Color>
	{
		#region Fields

		public static readonly Color Default = default(Color);

		private byte
			m_Alpha,
			m_Red,
			m_Green,
			m_Blue;

		#endregion

		#region Properties

		public byte Alpha
		{
			get { return this.m_Alpha; }
			set { this.m_Alpha = value; }
		}

		public byte Red
		{
			get { return this.m_Red; }
			set { this.m_Red = value; }
		}

		public byte Green
		{
			get { return this.m_Green; }
			set { this.m_Green = value; }
		}

		public byte Blue
		{
			get { return this.m_Blue; }
			set { this.m_Blue = value; }
		}

		#endregion

		public Color(byte alpha, byte red, byte green, byte blue)
		{
			this.m_Alpha = alpha;
			this.m_Red = red;
			this.m_Green = green;
			this.m_Blue = blue;
		}

		public void Deconstruct(out byte alpha, out byte red, out byte green, out byte blue)
		{
			alpha = this.m_Alpha;
			red = this.m_Red;
			green = this.m_Green;
			blue = this.m_Blue;
		}

		#region Methods

		public override bool Equals(object instance)
		{
			if (instance is Color)
			{
				var other = (Color)instance;
				return Equals(other);
			}
			return false;
		}

		public bool Equals(Color instance)
		{
			return (
			       	this.m_Alpha.Equals(instance.m_Alpha)
			       	&& this.m_Red.Equals(instance.m_Red)
			       	&& this.m_Green.Equals(instance.m_Green)
			       	&& this.m_Blue.Equals(instance.m_Blue)
			       );
		}

		/// <summary>
		/// Adds 23 times each channel's hash to 17, so every channel has the same weight: #01020304
		/// gives 17 + 23 * 10 = 247, and colors whose channels sum alike share a hash while Equals
		/// still tells them apart.
		/// </summary>
		public override int GetHashCode()
		{
			return (
			       	17
			       	+ 23*this.m_Alpha.GetHashCode()
			       	+ 23*this.m_Red.GetHashCode()
			       	+ 23*this.m_Green.GetHashCode()
			       	+ 23*this.m_Blue.GetHashCode()
			       );
		}

		public override string ToString()
		{
			// Each channel is two upper-case hex digits, alpha first: Create(255, 0, 128) gives
			// "#FFFF0080".
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", this.m_Alpha, this.m_Red, this.m_Green, this.m_Blue);
		}

		#endregion

		#region Functions

		public static Color Create(byte alpha, byte red, byte green, byte blue)
		{
			return new Color(alpha, red, green, blue);
		}

		/// <summary>
		/// Alpha is fixed at 255, so the result is opaque.
		/// </summary>
		public static Color Create(byte red, byte green, byte blue)
		{
			return new Color(255, red, green, blue);
		}

		/// <summary>
		/// Keeps the RGB channels of color and replaces only its alpha.
		/// </summary>
		public static Color Create(byte alpha, Color color)
		{
			return new Color(alpha, color.m_Red, color.m_Green, color.m_Blue);
		}

		/// <summary>
		/// Goes through Equals(Color), so alpha counts as much as the other channels.
		/// </summary>
		public static bool operator ==(Color origin, Color target)
		{
			return origin.Equals(target);
		}

		public static bool operator !=(Color origin, Color target)
		{
			return !origin.Equals(target);
		}

		#endregion
	}
}
