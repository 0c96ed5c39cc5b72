/*
 * Holds the descriptive fields of one network as text, each starting from an upper-case
 * placeholder until a caller assigns a real value. Every public setter and the internal Mark
 * setter reject null, so a getter never returns null, while empty or free-form strings pass
 * unchecked. ParentVisualization is a plain back-reference that this class itself never sets or
 * reads. In DataLayer the info-page table reads Mark, Name, Bssid, Channel, PhysicalLayerMode and
 * SecurityMode through Column selectors, one row per network.
 */
using System;

namespace PDF.Advanced
{
    /// <summary>
    /// Сеть.
    /// </summary>
    public class Network
    {
        /// <summary>
        /// Визуализация-родитель. Может быть равной null, если сеть еще не добавлена в отчет.
        /// </summary>
        internal Visualization ParentVisualization { get; set; }

        #region Properties

        /// <summary>
        /// Идентификатор сети в рамках отчета.
        /// </summary>
        internal string Mark
        {
            // Returns "0" until something assigns a mark; DataLayer prints this value in the
            // narrow index column through Mark.ToString().
            get
            {
                return _Mark;
            }
            set
            {
                // Rejecting null matters downstream: TableBuilder.GetDataTable passes each
                // selector result to ParagraphBuilder.GetText outside its try block, and GetText
                // throws on null text, so a null value here would abort the whole report build.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                // Any other string, including an empty one, is stored as is; an empty mark yields
                // an empty index cell.
                _Mark = value;
            }
        }

        /// <summary>
        /// Имя сети.
        /// </summary>
        public string Name
        {
            get
            {
                // Printed in the name column, which at 18 of 70 relative width units is the widest
                // column of the info-page table.
                return _Name;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                // No trimming or length limit is applied here.
                _Name = value;
            }
        }

        /// <summary>
        /// Идентификатор маршрутизатора.
        /// </summary>
        public string Bssid
        {
            get
            {
                // Returned as stored; the router identifier's format is not checked, so the table
                // prints exactly what was assigned.
                return  _Bssid;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Bssid = value;
            }
        }

        /// <summary>
        /// Источник сигнала.
        /// </summary>
        public string Channel
        {
            get
            {
                // Kept as text rather than a number, so it prints as given, with no numeric
                // formatting or validation.
                return _Channel;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Channel = value;
            }
        }

        /// <summary>
        /// Режим физического слоя.
        /// </summary>
        public string PhysicalLayerMode
        {
            get
            {
                // Shown in the physical-layer column of the info-page table, 9 of 70 width units.
                return _PhysicalLayerMode;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _PhysicalLayerMode = value;
            }
        }

        /// <summary>
        /// Режим безопасности.
        /// </summary>
        public string SecurityMode
        {
            get
            {
                // Shown in the security column, 12 of 70 width units.
                return _SecurityMode;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _SecurityMode = value;
            }
        }

        /// <summary>
        /// Производитель маршрутизатора.
        /// </summary>
        public string Vendor
        {
            get
            {
                // Vendor is not one of the columns DataLayer builds, so setting it does not change
                // the info-page table.
                return _Vendor;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Vendor = value;
            }
        }

        /// <summary>
        /// Максимальное значение уровня сигнала.
        /// </summary>
        public string MaxSignalLevel
        {
            get
            {
                // The maximum metrics are held as strings, so no comparison, unit conversion or
                // rounding happens here, and any formatting must be done before assignment. Which
                // metric reaches the table depends on the selector the report supplies for the
                // last column.
                return _MaxSignalLevel;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _MaxSignalLevel = value;
            }
        }

        /// <summary>
        /// Максимальное значение отношения сигнал-шум.
        /// </summary>
        public string MaxSignalToInterferenceRatio
        {
            get
            {
                // Follows the same text-only rule as MaxSignalLevel; the value is not checked
                // against any range.
                return _MaxSignalToInterferenceRatio;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _MaxSignalToInterferenceRatio = value;
            }
        }

        /// <summary>
        /// Максимальная скорость скачивания.
        /// </summary>
        public string MaxDownloadSpeed
        {
            get
            {
                return _MaxDownloadSpeed;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _MaxDownloadSpeed = value;
            }
        }

        /// <summary>
        /// Максимальная скорость отдачи.
        /// </summary>
        public string MaxUploadSpeed
        {
            get
            {
                return _MaxUploadSpeed;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _MaxUploadSpeed = value;
            }
        }

        /// <summary>
        /// Максимальная скорость беспроводной передачи.
        /// </summary>
        public string MaxWirelessTransmitRate
        {
            get
            {
                // This is the last of the metric properties; like the others, it returns its own
                // placeholder string until assigned.
                return _MaxWirelessTransmitRate;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _MaxWirelessTransmitRate = value;
            }
        }

        /// <summary>
        /// Идентификатор сети в рамках отчета.
        /// </summary>
        private string _Mark = "0";

        /// <summary>
        /// Имя сети.
        /// </summary>
        private string _Name = "NETWORK_NAME";

        /// <summary>
        /// Идентификатор маршрутизатора.
        /// </summary>
        private string _Bssid = "NETWORK_BSSID";

        /// <summary>
        /// Источник сигнала.
        /// </summary>
        private string _Channel = "NETWORK_CHANNEL";

        /// <summary>
        /// Режим физического слоя.
        /// </summary>
        private string _PhysicalLayerMode = "NETWORK_PHYSICAL_LAYER_MODE";

        /// <summary>
        /// Режим безопасности.
        /// </summary>
        private string _SecurityMode = "NETWORK_SECURITY_MODE";

        /// <summary>
        /// Производитель маршрутизатора.
        /// </summary>
        private string _Vendor = "NETWORK_VENDOR";

        /// <summary>
        /// Максимальное значение уровня сигнала.
        /// </summary>
        private string _MaxSignalLevel = "NETWORK_MAX_SIGNAL_LEVEL";

        /// <summary>
        /// Максимальное значение отношения сигнал-шум.
        /// </summary>
        private string _MaxSignalToInterferenceRatio = "NETWORK_MAX_SIGNAL_TO_INTERFERENCE_RATIO";

        /// <summary>
        /// Максимальная скорость скачивания.
        /// </summary>
        private string _MaxDownloadSpeed = "NETWORK_MAX_DOWNLOAD_SPEED";

        /// <summary>
        /// Максимальная скорость отдачи.
        /// </summary>
        private string _MaxUploadSpeed = "NETWORK_MAX_UPLOAD_SPEED";

        /// <summary>
        /// Максимальная скорость беспроводной передачи.
        /// </summary>
        private string _MaxWirelessTransmitRate = "NETWORK_MAX_WIRELESS_TRANSMIT_RATE";

        #endregion
    }
}
