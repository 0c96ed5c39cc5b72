/*
 * Turns report data into PDF bytes with iTextSharp: an info page with a header, a rule, summary
 * lines and a network table, then a page with the map and scale images. BuildReport runs Build
 * twice. The first pass only measures the page count, and the second passes that count into
 * PageEvents so each footer can show the total. Build creates a fresh Document and PdfWriter on
 * every pass and keeps them in fields that the Insert methods draw on, so those methods work only
 * while Build has the document open, and two concurrent builds on one instance would overwrite
 * each other's fields.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

using PDF.Advanced;

using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Класс, управляющий непосредственно формированием документа исходя из предоставленных данных.
    /// </summary>
    internal class DataLayer
    {
        /// <summary>
        /// Объект документа.
        /// </summary>
        private Document Document;

        /// <summary>
        /// Средство записи документа.
        /// </summary>
        private PdfWriter Writer;

        /// <summary>
        /// Метод, формирующий отчет.
        /// </summary>
        /// <param name="data">Данные для заполнения.</param>
        /// <param name="reporter">Объект, который будет сообщать о прогрессе.</param>
        /// <returns>Сформированный отчет.</returns>
        public byte[] BuildReport(Report data, IProgressReporter reporter = null)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data), Errors.ARGUMENT_IS_NULL);
            }

            // The measuring pass runs with 0 as the total, so its footers carry a wrong count, but
            // its bytes are thrown away.
            int pages = 0;

            try
            {
                // Both passes report progress, so the reporter receives two calls per pass, four
                // in all.
                Build(data, ref pages, reporter, true);
                return Build(data, ref pages, reporter);
            }
            catch (Exception e)
            {
                // Any failure, including argument errors from the layout helpers and font loading,
                // comes out as an AggregateException with the original error as its inner
                // exception.
                throw new AggregateException(Errors.BUILDING_DOCUMENT_ERROR, e);
            }
        }

        /// <summary>
        /// Метод формирующий отчёт
        /// </summary>
        /// <param name="data">Данные для заполнения</param>
        /// <param name="pages">Вычисленное количество страниц</param>
        /// <param name="reporter">Объект, который будет сообщать о прогрессе</param> 
        /// <param name="measuring">Индикатор определяющий необходимость вычисления количества страниц.</param>
        private byte[] Build(Report data, ref int pages, IProgressReporter reporter, bool measuring = false)
        {
            byte[] result;
            using (var stream = new MemoryStream())
            {
                // Rotated A4 is landscape, 842 by 595 points; the 36-point bottom margin leaves
                // room for the footer band that PageEvents draws from the page bottom up to 36
                // points.
                Document = new Document(PageSize.A4.Rotate());
                using (Writer = PdfWriter.GetInstance(Document, stream))
                {
                    // CloseStream = false leaves the MemoryStream for the outer using block to
                    // dispose, instead of letting the writer close it.
                    Writer.CloseStream = false;
                    Document.SetMargins(18f, 18f, 36f, 36f);
                    // The page event is attached before Open, so the first page also gets its
                    // footer.
                    Writer.PageEvent = new PageEvents(pages);
                    Document.Open();

                    InsertInfoPage(data);
                    Document.NewPage();
                    if (reporter != null)
                    {
                        reporter.OnProgress(false);
                    }
                    InsertVisualizationPage(data);
                    Document.NewPage();
                    if (reporter != null)
                    {
                        reporter.OnProgress(false);
                    }

                    if (measuring)
                    {
                        // After the trailing NewPage, the writer sits on a new page that stays
                        // empty, so one is subtracted: two filled pages leave CurrentPageNumber at
                        // 3 and pages at 2.
                        pages = Writer.CurrentPageNumber - 1;
                    }
                    Document.Close();
                }
                // Read after the writer's using block ends, when Document.Close has written the
                // complete file into the stream.
                result = stream.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Метод, вставляющий на первую страницу данные об отчете и информация о сетях.
        /// </summary>
        /// <param name="data">Данные для заполнения.</param>
        private void InsertInfoPage(Report data)
        {
            Paragraph body;
            PdfPTable table;
            {
                Paragraph left = ParagraphBuilder.GetText(string.Format(Lang.QR_HEADER_NORMAL, data.VisualizationName), Fonts.CaptionFont);
                left.IndentationLeft = 9f;
                left.SpacingAfter = 36f;

                Paragraph right = ParagraphBuilder.GetText(string.Format(Lang.QR_COPYRIGHTS, data.ApplicationName), Fonts.CaptionFont);
                right.Alignment = Element.ALIGN_RIGHT;
                right.IndentationRight = 9f;
                right.SpacingAfter = 36f;

                Pair pair = new Pair(left, right);
                table = TableBuilder.GetDualColumnTable(1, 1, Colors.Transparent, pair);
            }
            Document.Add(table);

            {
                // The rule is drawn on direct content at a fixed 81 points below the page top,
                // between the 18-point side margins, so it does not move with the header's actual
                // height.
                PdfContentByte content = Writer.DirectContent;

                Rectangle page = Document.PageSize;
                content.SetLineWidth(1f);

                content.MoveTo(page.GetLeft(18f), page.GetTop(81));
                content.LineTo(page.GetRight(18f), page.GetTop(81));
                content.SetColorStroke(Colors.Black);
                content.Stroke();
            }

            {
                body = ParagraphBuilder.GetText(string.Format(Lang.QR_ZONE, data.ZoneName), Fonts.TextFont);
                body.IndentationLeft = 9f;
                // The snapshot part is appended as a chunk in the lighter font, so the zone and
                // snapshot text share one paragraph.
                ParagraphBuilder.ExtendParagraph(body, string.Format(Lang.QR_SNAPSHOT, data.SnapshotName, data.PointCount), Fonts.TextLightFont);
            }
            Document.Add(body);

            {
                body = ParagraphBuilder.GetText(string.Format(Lang.QR_TOTAL_DURATION, Format(data.TotalTime)), Fonts.TextFont);
                body.IndentationLeft = 9f;
                ParagraphBuilder.ExtendParagraph(body, string.Format(Lang.QR_TIME_INTERVAL, Format(data.StartTime), Format(data.EndTime)), Fonts.TextLightFont);
            }
            Document.Add(body);

            string captionServiceSubstring;
            // Picks the caption of the last table column from the report's data type; any other
            // value falls back to the signal-level caption.
            switch (data.Type)
            {
                case Report.DataType.MaxSignalLevel:
                    captionServiceSubstring = Lang.QR_COL_MAX_RSSI;
                    break;
                case Report.DataType.MaxSignalToInterferenceRatio:
                    captionServiceSubstring = Lang.QR_COL_MAX_SIR;
                    break;
                case Report.DataType.MaxDownloadSpeed:
                    captionServiceSubstring = Lang.QR_COL_MAX_DOWNLOAD_SPEED;
                    break;
                case Report.DataType.MaxUploadSpeed:
                    captionServiceSubstring = Lang.QR_COL_MAX_UPLOAD_SPEED;
                    break;
                case Report.DataType.MaxWirelessTransmitRate:
                    captionServiceSubstring = Lang.QR_COL_MAX_WIRELESS_TRANSMIT_RATE;
                    break;
                default:
                    captionServiceSubstring = Lang.QR_COL_MAX_RSSI;
                    break;
            }

            // Widths are relative and sum to 70, so the index column gets 3/70, about 4.3% of the
            // table width, and the name column gets 18/70, about 25.7%.
            Column<Network>[] columns = new Column<Network>[]
            {
                new Column<Network>(Lang.QR_COL_INDEX, 3f, o => o.Mark.ToString()),
                new Column<Network>(Lang.QR_COL_NAME, 18f, o => o.Name),
                new Column<Network>(Lang.QR_COL_BSSID, 14f, o => o.Bssid),
                new Column<Network>(Lang.QR_COL_CHANNEL, 4f, o => o.Channel),
                new Column<Network>(Lang.QR_COL_PHY_MODE, 9f, o => o.PhysicalLayerMode),
                new Column<Network>(Lang.QR_COL_SECURITY_MODE, 12f, o => o.SecurityMode),
                new Column<Network>(captionServiceSubstring, 10f, o => data.Selector(o))
            };
            table = TableBuilder.GetDataTable(data.Networks, columns);

            Document.Add(table);
        }

        /// <summary>
        /// Метод, вставляющий на последнюю страницу данные о визуализации.
        /// </summary>
        /// <param name="data">Данные для заполнения.</param>
        private void InsertVisualizationPage(Report data)
        {
            Rectangle page = Document.PageSize;
            Image image = Images.GetInstance(data.MapImage, ImageFormat.Png);
            image.Alignment = Element.ALIGN_CENTER;
            // Only a map larger than 800 by 460 points is shrunk, keeping its aspect ratio, while
            // smaller maps stay at natural size; a 1600 by 600 image, for instance, becomes 800 by
            // 300.
            if (800f < image.Width || 460f < image.Height)
            {
                image.ScaleToFit(800f, 460f);
            }
            Document.Add(image);

            image = Images.GetInstance(data.ScaleImage, ImageFormat.Png);
            image.Alignment = Element.ALIGN_CENTER;
            // The scale image is always fitted into 240 by 25 points, so unlike the map it can be
            // enlarged as well as shrunk.
            image.ScaleToFit(240f, 25f);
            Document.Add(image);
        }

        /// <summary>
        /// Метод, форматирующий дату.
        /// </summary>
        /// <param name="date">Дата.</param>
        /// <returns>Дата в строковом представлении.</returns>
        private string Format(DateTime date)
        {
            // The month abbreviation and the time separator come from the current culture; hours
            // use the 24-hour clock without a leading zero.
            return date.ToString("dd MMM. yyyy, H:mm:ss");
        }

        /// <summary>
        /// Метод, форматирующий временной интервал.
        /// </summary>
        /// <param name="time">Временной интервал.</param>
        /// <returns>Строковое представление временного интервала.</returns>
        private string Format(TimeSpan time)
        {
            // Days count into the hours and seconds are dropped; for example, 1 day 2 h 30 s
            // renders as 26 hours. A span under one minute gives an empty string.
            string hours = (int)time.TotalHours != 0 ? string.Format(Lang.QR_TIME_FORMAT, (int)time.TotalHours, Lang.GLOB_HOURS) : string.Empty;
            // Minutes is the 0 to 59 component, so it pairs with the whole-hour total without
            // counting any time twice.
            string minutes = time.Minutes != 0 ? string.Format(Lang.QR_TIME_FORMAT, time.Minutes, Lang.GLOB_MINUTES) : string.Empty;
            // The space appears only when both parts exist: 90 minutes gives both parts, while
            // exactly 2 hours gives the hours part alone.
            string space = hours != string.Empty && minutes != string.Empty ? " " : string.Empty;
            return hours + space + minutes;
        }
    }
}
