using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDF {
    /// <summary>
    /// Формирует отчет и записывает его в выходной файл.
    /// </summary>
    public class Reporter {
        /// <summary>
        /// Бинарное представление отчета в формате pdf.
        /// </summary>
        private byte[] DocumentBytes;
        /// <summary>
        /// Опции создания расширенного отчета
        /// </summary>
        private Advanced.Layout.DataLayer AdvancedDataLayer;
        /// <summary>
        /// Опции создания быстрого отчета
        /// </summary>
        private Quick.Layout.DataLayer QuickDataLayer;

        /// <summary>
        /// Устанавливает и возвращает значение которое определяет,
        /// включать ли титульную страницу отчета.
        /// </summary>
        public bool IsAdvancedReportIncludeTitlePage {
            set {
                // Options are stored on the advanced layout only, and the quick report ignores
                // them. The value is read when Prepare runs, so it must be set before Prepare.
                AdvancedDataLayer.IsTitlePageIncluded = value;
            }
            get {
                return AdvancedDataLayer.IsTitlePageIncluded;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает значение которое определяет,
        /// включать ли оглавление отчета.
        /// </summary>        
        public bool IsAdvancedReportIncludeTocPage {
            set {
                AdvancedDataLayer.IsTocPageIncluded = value;
            }
            get {
                return AdvancedDataLayer.IsTocPageIncluded;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает значение которое определяет,
        /// включать ли страницу с обшей информацией по отчету.
        /// </summary>
        public bool IsAdvancedReportIncludeGeneralInfoPage {
            set {
                AdvancedDataLayer.IsGeneralInfoIncluded = value;
            }
            get {
                return AdvancedDataLayer.IsGeneralInfoIncluded;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает значение которое определяет,
        /// включать ли описание сканируемых зон в отчет.
        /// </summary>
        public bool IsAdvancedReportHasZoneDescriptions {
            set {
                AdvancedDataLayer.IsZoneDescriptionVisible = value;
            }
            get {
                return AdvancedDataLayer.IsZoneDescriptionVisible;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает значение которое определяет,
        /// включать ли описание снапшотов в отчет.
        /// </summary>
        public bool IsAdvancedReportHasSnapshotDescriptions {
            set {
                AdvancedDataLayer.IsSnapshotDescriptionVisible = value;
            }
            get {
                return AdvancedDataLayer.IsSnapshotDescriptionVisible;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает значение которое определяет,
        /// включать ли таблицы с сетями в отчет.
        /// </summary>
        public bool IsAdvancedReportHasNetworkTables {
            set {
                AdvancedDataLayer.IsNetworkTableVisible = value;
            }
            get {
                return AdvancedDataLayer.IsNetworkTableVisible;
            }
        }
        /// <summary>
        /// Инициализирует переменную, которая определяет по каким правилам
        /// формировать быстрый и расширенный отчет.
        /// </summary>
        public Reporter() {
            // Both layout objects are created up front, so the Is... option properties can be read
            // or set before any Prepare call without a null check.
            AdvancedDataLayer = new Advanced.Layout.DataLayer();
            QuickDataLayer = new Quick.Layout.DataLayer();
        }
        /// <summary>
        /// Формирует расширенный отчет на основании <see cref="Advanced.Report">данных</see> и
        /// правил отображения этих данных согласно параметрам конфигурации отчета.
        /// </summary>
        /// <param name="data">Объект с данными для формирования отчета.</param>
        /// <param name="reporter">Объект для наблюдения за процессом формирования отчета.</param>
        /// <exception cref="ArgumentNullException">
        /// Если параметр data имеет значения null.
        /// </exception>
        /// <exception cref="AggregateException">
        /// Если формирование отчета завершилось неудачно.
        /// </exception>
        public void Prepare(Advanced.Report data, IProgressReporter reporter = null) {
            if (data == null) {
                throw new ArgumentNullException("data", Errors.ARGUMENT_IS_NULL);
            }
            try {
                // Replaces any document built by an earlier Prepare call of either kind. Only the
                // most recent successful build can be exported.
                DocumentBytes = AdvancedDataLayer.BuildReport(data, reporter);
                if (reporter != null) {
                    // The completion signal comes only after BuildReport returns. If the build
                    // throws, the reporter never receives it.
                    reporter.OnProgress(true);
                }
            }
            catch (Exception ex) {
                // The previous document is dropped on any failure, so Export after a failed
                // Prepare throws InvalidOperationException instead of writing an older report.
                DocumentBytes = null;
                throw new AggregateException(Errors.REPORT_PREPARING_ERROR, ex);
            }
        }
        /// <summary>
        /// Формирует краткий отчет на основании <see cref="Quick.Report">данных</see> и
        /// правил отображения этих данных согласно параметрам конфигурации отчета.
        /// </summary>
        /// <param name="data">Объект с данными для формирования отчета.</param>
        /// <param name="reporter">Объект для наблюдения за процессом формирования отчета.</param>
        /// <exception cref="ArgumentNullException">
        /// Если параметр data имеет значения null.
        /// </exception>
        /// <exception cref="AggregateException">
        /// Если формирование отчета завершилось неудачно.
        /// </exception>
        public void Prepare(Quick.Report data, IProgressReporter reporter = null) {
            if (data == null) {
                throw new ArgumentNullException("data", Errors.ARGUMENT_IS_NULL);
            }
            try {
                DocumentBytes = QuickDataLayer.BuildReport(data, reporter);
                if (reporter != null) {
                    reporter.OnProgress(true);
                }
            }
            catch (Exception ex) {
                // Same rule as the advanced overload: a failed build clears the last document, so
                // a stale report is never exported by mistake.
                DocumentBytes = null;
                throw new AggregateException(Errors.REPORT_PREPARING_ERROR, ex);
            }
        }
        /// <summary>
        /// Сохраняет подготовленный отчет в файл по указанному пути.
        /// </summary>
        /// <param name="output">Путь к выходному файлу с отчетом формата pdf.
        /// Если выходной файл существует, то он перезаписывается.</param>
        /// <exception cref="ArgumentNullException">
        /// Если параметр output имеет значения null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Если отчет не был подготовлен с помощью <see cref="Prepare(Advanced.Report, IProgressReporter)"/> или <see cref="Prepare(Quick.Report, IProgressReporter)"/>.
        /// </exception>
        /// <exception cref="AggregateException">
        /// Если выходной файл невозможно создать или возникла ошибка при доступе файлу
        /// во время записи отчета.
        /// </exception>
        public void Export(string output) {
            if (output == null) {
                throw new ArgumentNullException("output", Errors.ARGUMENT_IS_NULL);
            }
            // A Reporter that has never prepared a report, or whose last Prepare failed, has
            // nothing to write, so this check comes before the file is touched.
            if (DocumentBytes == null) {
                throw new InvalidOperationException(Errors.REPORT_NOT_FOUND_ERROR);
            }
            Stream os;
            try {
                // FileMode.Create truncates an existing file. The file is opened only after both
                // argument checks pass, so a null path or missing report leaves any existing file
                // untouched.
                os = new FileStream(output, FileMode.Create);
            }
            catch (Exception e) {
                // File-opening errors are wrapped separately from writing errors, so the message
                // can name the path and the cause.
                throw new AggregateException(String.Format(Errors.FILE_CREATING_ERROR, output, e.Message), e);
            }
            try {
                // The stored bytes are re-read and stamped into the open file stream, so the
                // output is a complete PDF that the reader has parsed, not a raw byte dump. Close
                // on the stamper finishes the write; the port of iTextSharp leaves the output
                // stream open, so it is closed here, also when parsing or stamping throws.
                using (os)
                    new PdfStamper(new PdfReader(DocumentBytes), os).Close();
            }
            catch (Exception e) {
                throw new AggregateException(Errors.REPORT_WRITING_ERROR, e);
            }
        }
    }
}
