using System.Reflection;
using MigraDocCore.DocumentObjectModel;
using PdfSharpCore.Fonts;

namespace LorlaTo.Reports
{
    /// <summary>
    /// NunitoSans font resolver helper.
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
        /// Creates theme font
        /// </summary>
        public static Font CreateFont(string name, Unit size, Color color)
        {
            return new Font()
            {
                Name = name,
                Size = size,
                Color = color
            };
        }

        /// <summary>
        /// Family names are matched case-insensitively and become the face name passed to GetFont;
        /// any other family falls through to the platform resolver, so GetFont only ever sees the
        /// six theme names. PdfSharpCore names a loaded face's family by the name inside its font
        /// file ("Nunito Sans SemiBold") and asks for that family again for the line metrics, which
        /// the theme's faces share: where the platform resolver knows no such family, the regular
        /// face answers.
        /// </summary>
        public FontResolverInfo ResolveTypeface(string familyname, bool bold, bool italic)
        {
            switch (familyname.ToLower())
            {
                case REGULAR:
                    return new FontResolverInfo(REGULAR);
                case ITALIC:
                    return new FontResolverInfo(ITALIC);
                case SEMIBOLD:
                    return new FontResolverInfo(SEMIBOLD);
                case BOLD:
                    return new FontResolverInfo(BOLD);
                case EXTRABOLD:
                    return new FontResolverInfo(EXTRABOLD);
                case BLACK:
                    return new FontResolverInfo(BLACK);
                default:
                    return PlatformFontResolver.ResolveTypeface(familyname, bold, italic) ?? new FontResolverInfo(REGULAR);
            }
        }

        /// <summary>
        /// Under a Japanese UI culture every face maps to one of two CJK fonts (regular or medium),
        /// so italic and weight distinctions collapse; the check runs on each call, so the result
        /// follows the calling thread's culture.
        /// </summary>
        public byte[] GetFont(string facename)
        {
            switch (facename)
            {
                case REGULAR:
                    return GetEmbeddedResource(IsJapanLocale() ? JA_REGULAR_FONT_RESOURCE : REGULAR_FONT_RESOURCE);
                case ITALIC:
                    return GetEmbeddedResource(IsJapanLocale() ? JA_REGULAR_FONT_RESOURCE : ITALIC_FONT_RESOURCE);
                case SEMIBOLD:
                    return GetEmbeddedResource(IsJapanLocale() ? JA_REGULAR_FONT_RESOURCE : SEMI_BOLD_FONT_RESOURCE);
                case BOLD:
                    return GetEmbeddedResource(IsJapanLocale() ? JA_MEDIUM_FONT_RESOURCE : BOLD_FONT_RESOURCE);
                case EXTRABOLD:
                    return GetEmbeddedResource(IsJapanLocale() ? JA_MEDIUM_FONT_RESOURCE : EXTRA_BOLD_FONT_RESOURCE);
                case BLACK:
                    return GetEmbeddedResource(IsJapanLocale() ? JA_MEDIUM_FONT_RESOURCE : BLACK_FONT_RESOURCE);
                default:
                    // Faces not produced by ResolveTypeface yield no font data.
                    return null;
            }
        }

        private bool IsJapanLocale()
        {
            // Matches any culture whose name starts with "ja", such as "ja" and "ja-JP".
            return System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja");
        }

        private byte[] GetEmbeddedResource(string resource)
        {
            // Resource names are the default namespace plus folder plus file name, so renaming or
            // moving a font file changes the lookup key.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LorlaTo.Resources.Fonts." + resource))
            {
                var bytes = new byte[stream.Length];
                // A single Read is taken to fill the whole buffer; the length is cast to int, so
                // resources must stay under 2 GB.
                stream.Read(bytes, 0, (int)stream.Length);
                return bytes;
            }
        }
    }
}
