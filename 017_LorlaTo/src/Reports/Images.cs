/*
 * Gives report images as MigraDoc images whose source is a temporary file, since each image is
 * built from a file path. Embedded resources are extracted once per name and cached in a static
 * map, while byte arrays get a new file on every call. Delete removes every file recorded so far
 * and empties the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using LorlaTo.Models.Reports.Data;

namespace LorlaTo.Reports
{
    public static class Images
    {
        /// <summary>
        /// Maps a resource name, or a fresh GUID for byte-array images, to its temporary file path;
        /// Delete walks all values.
        /// </summary>
        private static readonly Dictionary<string, string> s_Images = new Dictionary<string, string>();

        /// <summary>
        /// Each property read returns a new Image object, but after the first read all of them
        /// point at the same extracted file.
        /// </summary>
        public static Image Transparent => GetFromResource("Pdf_Transparent.png");

        public static Image Black => GetFromResource("Pdf_Black.png");

        public static Image SurveyPixel => GetFromResource("Pdf_Pixel_S.png");

        public static Image PlanningPixel => GetFromResource("Pdf_Pixel_P.png");

        public static Image SurveyArrow => GetFromResource("Pdf_Arrow_S.png");

        public static Image PlanningArrow => GetFromResource("Pdf_Arrow_P.png");

        public static Image SurveyProjectElement => GetFromResource("Pdf_Info_S.png");

        public static Image PlanningProjectElement => GetFromResource("Pdf_Info_P.png");

        public static Image SurveyZoneElement => GetFromResource("Pdf_Zone_S.png");

        public static Image SurveyDataPointElement => GetFromResource("Pdf_Samples.png");

        public static Image PlanningZoneElement => GetFromResource("Pdf_Zone_P.png");

        public static Image PlanningBuildingElement => GetFromResource("Pdf_Building_P.png");

        public static Image PlanningOtherAreasElement => GetFromResource("Pdf_OtherAreas_P.png");

        public static Image SurveySnapshotElement => GetFromResource("Pdf_Snapshot_S.png");

        public static Image PlanningSnapshotElement => GetFromResource("Pdf_Snapshot_P.png");

        public static Image PlanningRouterElement => GetFromResource("Pdf_Routers.png");

        public static Image Surveyor => GetFromResource("Pdf_Surveyor.png");

        public static Image Company => GetFromResource("Pdf_CompanyInCharge.png");

        public static Image Client => GetFromResource("Pdf_Client.png");

        public static Image Location => GetFromResource("Pdf_Location.png");

        public static Image MapSize => GetFromResource("Pdf_Size.png");

        public static Image Heatmaps => GetFromResource("Pdf_Viz.png");

        public static Image SurveyDuration => GetFromResource("Pdf_Duration.png");

        public static Image PlanningCalendar => GetFromResource("Pdf_Calendar.png");

        public static Image GreenCircle => GetFromResource("Pdf_GreenCircle.png");

        public static Image RedCircle => GetFromResource("Pdf_RedCircle.png");

        public static Image Good => GetFromResource("Pdf_Good.png");

        public static Image Bad => GetFromResource("Pdf_Bad.png");

        public static Image Info => GetFromResource("Pdf_AdditionalInfo.png");

        public static Image QRCode => GetFromResource("Pdf_QRCode.png");

        public static Image GetImageScaled(ImageData data, Unit fitWidth, Unit fitHeight)
        {
            // A null input yields the transparent image rather than an error, so callers can pass
            // missing images straight through.
            if (data == null)
            {
                return Transparent;
            }

            var image = GetFromBytes(data.Bytes);
            // Images are only shrunk, never enlarged; data.Width and data.Height are compared as
            // points, and an image that already fits keeps its own size.
            if (fitWidth.Point < data.Width || fitHeight.Point < data.Height)
            {
                // Uses the tighter axis so both sides fit and the aspect ratio holds; e.g. 800x400
                // into 400x300 gives ratios 2 and 1.33, so scale = 0.5 and the result is 400x200.
                var scale = 1d / Math.Max(data.Width / fitWidth.Point, data.Height / fitHeight.Point);
                image.Width = Unit.FromPoint(scale * data.Width);
                image.Height = Unit.FromPoint(scale * data.Height);
            }

            return image;
        }

        public static Image GetFromBytes(byte[] bytes)
        {
            var file = ExtractToFile(bytes);
            // The random key means the same bytes passed twice give two files, both tracked for
            // deletion.
            s_Images.Add(Guid.NewGuid().ToString("D"), file);
            return new Image { Source = ImageSource.FromFile(file) };
        }

        private static Image GetFromResource(string resource)
        {
            // A resource is extracted only on its first request; later requests reuse the cached
            // path until Delete clears the map.
            if (!s_Images.TryGetValue(resource, out string file))
            {
                file = ExtractToFile(GetEmbeddedResource(resource));
                s_Images.Add(resource, file);
            }

            return new Image { Source = ImageSource.FromFile(file) };
        }

        private static byte[] GetEmbeddedResource(string resource)
        {
            // Resource names are the file names under the assembly's LorlaTo.Resources.Images
            // namespace.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LorlaTo.Resources.Images." + resource))
            {
                var bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                return bytes;
            }
        }

        private static string ExtractToFile(byte[] bytes)
        {
            // GetTempFileName creates an empty file, which is why FileMode.Open works below.
            var file = Path.GetTempFileName();
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Write, FileShare.Read))
            {
                fs.Write(bytes, 0, bytes.Length);
                // Returning inside the using closes the stream, so the bytes are written before
                // the caller uses the path.
                return file;
            }
        }

        /// <summary>
        /// The images created earlier refer to these files by path, so deleting them removes what
        /// those images point to.
        /// </summary>
        public static void Delete()
        {
            foreach (var file in s_Images.Values)
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception)
                {
                    // Not terrible.
                }
            }

            // After clearing, the next resource request extracts a new file.
            s_Images.Clear();
        }
    }
}
