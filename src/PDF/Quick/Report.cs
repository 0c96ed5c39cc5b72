using System;
using System.Collections.Generic;
using System.ComponentModel;
using PDF.Quick.Layout;
using System.Drawing;

namespace PDF.Quick {
    /// <summary>
    /// Информация для формирования быстрого отчета.
    /// </summary>
    public class Report {
        /// <summary>
        /// Тип данных в отчете.
        /// </summary>
        public enum DataType {
            /// <summary>
            /// Пиковая мощность сигнала.
            /// </summary>
            MaxSignalLevel,
            /// <summary>
            /// Пиковое отношение сигнал/шум сигнала.
            /// </summary>
            MaxSignalToInterferenceRatio,
            /// <summary>
            /// Пиковая скорость приема из сети.
            /// </summary>
            MaxDownloadSpeed,
            /// <summary>
            /// Пиковая скорость передачи в сеть.
            /// </summary>
            MaxUploadSpeed,
            /// <summary>
            /// Пиковый битрейт сигнала.
            /// </summary>
            MaxWirelessTransmitRate
        }
        /// <summary>
        /// Сети формирования быстрого отчета.
        /// </summary>
        private List<Network> ReportNetworks = new List<Network>();
        /// <summary>
        /// Содержит наименование зондирующего программного обеспечения.
        /// </summary>
        private string _ApplicationName = "APPLICATION_NAME";
        /// <summary>
        /// Содержит наименование зоны сканирования.
        /// </summary>
        private string _ZoneName = "ZONE_NAME";
        /// <summary>
        /// Содержит наименование снапшота.
        /// </summary>
        private string _SnapshotName = "SNAPSHOT_NAME";
        /// <summary>
        /// Содержит наименование траектории сканирования.
        /// </summary>
        private string _VisualizationName = "VISUALIZATION_NAME";
        /// <summary>
        /// Содержит время начала сканирования.
        /// </summary>
        private DateTime _StartTime = DateTime.MinValue;
        /// <summary>
        /// Содержит время окончания сканирования.
        /// </summary>
        private DateTime _EndTime = DateTime.MaxValue;
        /// <summary>
        /// Содержит количество точек в сканировании.
        /// </summary>
        private int _PointCount = 3;
        /// <summary>
        /// Содержит изображкение зоны сканирования.
        /// </summary>
        private Image _MapImage = new Bitmap(800, 500);
        /// <summary>
        /// Содержит изображкение шкалы.
        /// </summary>
        private Image _ScaleImage = new Bitmap(150, 10);
        /// <summary>
        /// Содержит тип данных схемы.
        /// </summary>
        private DataType _Type;
        /// <summary>
        /// Устанавливает и возвращает наименование зондирующего программного обеспечения.
        /// </summary>
        public string ApplicationName {
            get {
                return _ApplicationName;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _ApplicationName = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает наименование зоны сканирования.
        /// </summary>
        public string ZoneName {
            get {
                return _ZoneName;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _ZoneName = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает наименование снапшота.
        /// </summary>
        public string SnapshotName {
            get {
                return _SnapshotName;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _SnapshotName = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает наименование траектории сканирования.
        /// </summary>
        public string VisualizationName {
            get {
                return _VisualizationName;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _VisualizationName = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает время начала сканирования.
        /// </summary>
        public DateTime StartTime {
            get {
                return _StartTime;
            }
            set {
                _StartTime = value;
                // Moving the start past the end drags the end along, so StartTime <= EndTime
                // always holds. For example, if the end is 10:00 and the start is set to 11:00,
                // the end becomes 11:00 too.
                if (EndTime < value) {
                    EndTime = value;
                }
            }
        }
        /// <summary>
        /// Устанавливает и возвращает время окончания сканирования.
        /// </summary>
        public DateTime EndTime {
            get {
                return _EndTime;
            }
            set {
                _EndTime = value;
                // This mirrors the StartTime setter. Setting an end earlier than the start pulls
                // the start back to it, and the calls cannot loop because after one adjustment
                // both conditions are false.
                if (value < StartTime) {
                    StartTime = value;
                }
            }
        }
        /// <summary>
        /// Устанавливает и возвращает количесво точек в сканировании.
        /// </summary>
        public int PointCount {
            get {
                return _PointCount;
            }
            set {
                // Any count below 3 is rejected, and 3 is also the default.
                if (value < 3) {
                    throw new ArgumentOutOfRangeException("value", Errors.ARGUMENT_IS_OUT_OF_RANGE);
                }
                _PointCount = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает изображкение зоны сканирования.
        /// </summary>
        public Image MapImage {
            get {
                return _MapImage;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _MapImage = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает изображкение шкалы.
        /// </summary>
        public Image ScaleImage {
            get {
                return _ScaleImage;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _ScaleImage = value;
            }
        }
        /// <summary>
        /// Устанавливает и возвращает тип данных схемы.
        /// </summary>
        public DataType Type {
            get {
                return _Type;
            }
            set {
                // Casting an int to the enum can yield an undefined value such as (DataType)99.
                // Such values are rejected here so that Selector's default branch is never reached
                // by accident.
                if (!Enum.IsDefined(typeof(DataType), value)) {
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(DataType));
                }
                _Type = value;
            }
        }
        /// <summary>
        /// Возвращает время, затраченное на сканирование.
        /// </summary>
        internal TimeSpan TotalTime {
            get {
                // This is never negative because of the setters above. With the default
                // MinValue/MaxValue bounds it is close to TimeSpan.MaxValue, so both times should
                // be set before building.
                return EndTime - StartTime;
            }
        }
        /// <summary>
        /// Возвращает функцию в зависимости от типа данных отчета.
        /// </summary>
        internal Func<Network, string> Selector {
            get {
                switch (Type) {
                    case DataType.MaxSignalToInterferenceRatio:
                        return o => o.MaxSignalToInterferenceRatio;
                    case DataType.MaxDownloadSpeed:
                        return o => o.MaxDownloadSpeed;
                    case DataType.MaxUploadSpeed:
                        return o => o.MaxUploadSpeed;
                    case DataType.MaxWirelessTransmitRate:
                        return o => o.MaxWirelessTransmitRate;
                    // MaxSignalLevel, the enum's first member and the default of _Type, falls into
                    // this branch.
                    default:
                        return o => o.MaxSignalLevel;
                }
            }
        }
        /// <summary>
        /// Возвращает сети формирования быстрого отчета.
        /// </summary>
        public IReadOnlyList<Network> Networks {
            get {
                // The live internal list is returned through a read-only interface. Callers see
                // later additions, and Add is the only way in.
                return ReportNetworks;
            }
        }
        /// <summary>
        /// Добавляет сеть в объект формирования отчета.
        /// </summary>
        /// <param name="network">Сеть, добавляемая в объект.</param>
        /// <exception cref="ArgumentNullException">
        /// Если параметр network имеет значения null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Если сеть уже является частью объекта формирования отчета
        /// <see cref="Report"/>.
        /// </exception>
        public void Add(Network network) {
            if (network == null) {
                throw new ArgumentNullException("network", Errors.ARGUMENT_IS_NULL);
            }
            // A network can belong to only one report, and adding it twice to the same one is
            // rejected too. This keeps ParentReport and Mark consistent with the list.
            if (network.ParentReport != null) {
                throw new ArgumentException(Errors.DESCRIPTIOR_IS_ALREADY_ADDED, "network");
            }
            ReportNetworks.Add(network);
            // Set only after the list add succeeds, so a network is never marked as owned without
            // being in the list.
            network.ParentReport = this;
            // The mark is the network's 1-based position at the time it is added, e.g. the third
            // network added gets "3". There is no removal, so marks stay unique and in order.
            network.Mark = ReportNetworks.Count.ToString();
        }
    }
}
