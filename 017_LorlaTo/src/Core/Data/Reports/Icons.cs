/*
 * Loads the PNG images used in PDF reports from resources embedded in the assembly and keeps each
 * as a shared iTextSharp Image, scaled once to its display size. The static constructor builds all
 * of them on first access to any property. Every caller therefore receives the same Image instance
 * for a given icon, and any change made to that instance, such as its alignment, is seen by later
 * users.
 */
using System.IO;
using System.Reflection;

using iTextSharp.text;

namespace LorlaTo.Core.Data.Reports {

    internal static class Icons {

        /// <summary>
        /// Each property is set once by the static constructor and then only read.
        /// </summary>
        public static Image TransparentIcon { get; private set; }
        public static Image InfoSurveyIcon { get; private set; }
        public static Image InfoPredictiveIcon { get; private set; }
        public static Image ZoneSurveyIcon { get; private set; }
        public static Image ZonePredictiveIcon { get; private set; }
        public static Image SnapshotSurveyIcon { get; private set; }
        public static Image SnapshotPredictiveIcon { get; private set; }
        public static Image SurveyorIcon { get; private set; }
        public static Image CompanyIcon { get; private set; }
        public static Image ClientIcon { get; private set; }
        public static Image LocationIcon { get; private set; }
        public static Image DurationIcon { get; private set; }
        public static Image CalendarIcon { get; private set; }
        public static Image SamplesIcon { get; private set; }
        public static Image RoutersIcon { get; private set; }
        public static Image SizeIcon { get; private set; }
        public static Image VizIcon { get; private set; }
        public static Image GoodIcon { get; private set; }
        public static Image BadIcon { get; private set; }
        public static Image AdditionalInfoIcon { get; private set; }
        public static Image QRCodeImage { get; private set; }

        static Icons() {
            // Scaled to fit a 1 by 1 point box.
            TransparentIcon = GetEmbeddedIcon("Pdf_Transparent_1x1.png", 1f, 1f);
            // Most icons fit a 16 by 16 point box. ScaleToFit keeps the aspect ratio, so a 32 by
            // 24 image ends up 16 by 12.
            InfoSurveyIcon = GetEmbeddedIcon("Pdf_Info_S.png", 16f, 16f);
            InfoPredictiveIcon = GetEmbeddedIcon("Pdf_Info_P.png", 16f, 16f);
            ZoneSurveyIcon = GetEmbeddedIcon("Pdf_Zone_S.png", 16f, 16f);
            ZonePredictiveIcon = GetEmbeddedIcon("Pdf_Zone_P.png", 16f, 16f);
            SnapshotSurveyIcon = GetEmbeddedIcon("Pdf_Snapshot_S.png", 16f, 16f);
            SnapshotPredictiveIcon = GetEmbeddedIcon("Pdf_Snapshot_P.png", 16f, 16f);
            SurveyorIcon = GetEmbeddedIcon("Pdf_Surveyor.png", 16f, 16f);
            CompanyIcon = GetEmbeddedIcon("Pdf_CompanyInCharge.png", 16f, 16f);
            ClientIcon = GetEmbeddedIcon("Pdf_Client.png", 16f, 16f);
            LocationIcon = GetEmbeddedIcon("Pdf_Location.png", 16f, 16f);
            DurationIcon = GetEmbeddedIcon("Pdf_Duration.png", 16f, 16f);
            CalendarIcon = GetEmbeddedIcon("Pdf_Calendar.png", 16f, 16f);
            SamplesIcon = GetEmbeddedIcon("Pdf_Samples.png", 16f, 16f);
            RoutersIcon = GetEmbeddedIcon("Pdf_Routers.png", 16f, 16f);
            SizeIcon = GetEmbeddedIcon("Pdf_Size.png", 16f, 16f);
            VizIcon = GetEmbeddedIcon("Pdf_Viz.png", 16f, 16f);
            GoodIcon = GetEmbeddedIcon("Pdf_Good.png", 16f, 16f);
            BadIcon = GetEmbeddedIcon("Pdf_Bad.png", 16f, 16f);
            AdditionalInfoIcon = GetEmbeddedIcon("Pdf_AdditionalInfo.png", 16f, 16f);
            // The QR code gets a larger 80 by 80 point box.
            QRCodeImage = GetEmbeddedIcon("Pdf_QRCode.png", 80f, 80f);
        }
        
        /// <summary>
        /// The resource name is the "LorlaTo.Resources.Images." prefix plus the file name.
        /// Image.GetInstance reads the image data while the stream is open, and the using block
        /// then disposes the stream before the scaled image is returned.
        /// </summary>
        private static Image GetEmbeddedIcon(string name, float width, float height) {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LorlaTo.Resources.Images." + name)) {
                Image img = Image.GetInstance(stream);
                img.ScaleToFit(width, height);
                return img;
            }
        }

    }

}
