using System.Reflection;
using MigraDocCore.DocumentObjectModel;
using PdfSharpCore.Fonts;

namespace LorlaTo.Models.Reports
{
	/// <summary>
	/// The report's theme fonts (NunitoSans; Noto Sans CJK under a Japanese UI culture), read from
	/// the assembly's resources by face name; other families go to the platform's fonts.
	/// </summary>
	public class Fonts : IFontResolver
	{
		private const string BLACK_FONT_RESOURCE = "NunitoSans-Black.ttf";
		private const string EXTRA_BOLD_FONT_RESOURCE = "NunitoSans-ExtraBold.ttf";
		private const string BOLD_FONT_RESOURCE = "NunitoSans-Bold.ttf";
		private const string SEMI_BOLD_FONT_RESOURCE = "NunitoSans-SemiBold.ttf";
		private const string REGULAR_FONT_RESOURCE = "NunitoSans-Regular.ttf";
		private const string ITALIC_FONT_RESOURCE = "NunitoSans-Italic.ttf";

		private const string JA_MEDIUM_FONT_RESOURCE = "NotoSansCJKjp-Medium.otf";
		private const string JA_REGULAR_FONT_RESOURCE = "NotoSansCJKjp-Regular.otf";

		public const string REGULAR = "regular";
		public const string ITALIC = "italic";
		public const string SEMIBOLD = "semibold";
		public const string BOLD = "bold";
		public const string EXTRABOLD = "extrabold";
		public const string BLACK = "black";

		public string DefaultFontName => REGULAR;

		/// <summary>
		/// Creates a theme font.
		/// </summary>
		public static Font CreateFont(string name, Unit size, Color color)
		{
			return new Font
			{
				Name = name,
				Size = size,
				Color = color
			};
		}

		public FontResolverInfo ResolveTypeface(string familyname, bool bold, bool italic)
		{
			switch (familyname.ToLower())
			{
				case REGULAR:
				case ITALIC:
				case SEMIBOLD:
				case BOLD:
				case EXTRABOLD:
				case BLACK:
					return new FontResolverInfo(familyname.ToLower());
				default:
					return PlatformFontResolver.ResolveTypeface(familyname, bold, italic);
			}
		}

		public byte[] GetFont(string facename)
		{
			var ja = System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja");
			switch (facename)
			{
				case REGULAR:
					return GetEmbeddedResource(ja ? JA_REGULAR_FONT_RESOURCE : REGULAR_FONT_RESOURCE);
				case ITALIC:
					return GetEmbeddedResource(ja ? JA_REGULAR_FONT_RESOURCE : ITALIC_FONT_RESOURCE);
				case SEMIBOLD:
					return GetEmbeddedResource(ja ? JA_REGULAR_FONT_RESOURCE : SEMI_BOLD_FONT_RESOURCE);
				case BOLD:
					return GetEmbeddedResource(ja ? JA_MEDIUM_FONT_RESOURCE : BOLD_FONT_RESOURCE);
				case EXTRABOLD:
					return GetEmbeddedResource(ja ? JA_MEDIUM_FONT_RESOURCE : EXTRA_BOLD_FONT_RESOURCE);
				case BLACK:
					return GetEmbeddedResource(ja ? JA_MEDIUM_FONT_RESOURCE : BLACK_FONT_RESOURCE);
				default:
					return null;
			}
		}

		private static byte[] GetEmbeddedResource(string resource)
		{
			using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("LorlaTo.Resources.Fonts." + resource))
			{
				var tmp = new byte[s.Length];
				s.Read(tmp, 0, (int)s.Length);
				return tmp;
			}
		}
	}
}
