using System;

namespace PDF.Quick {
    /// <summary>
    /// Информация о сети для формирования быстрого отчета.
    /// </summary>
    public class Network {
        /// <summary>
        /// Идентификатор сети.
        /// </summary>
        internal string Mark {
            get {
                return _Mark;
            }
            set {
                // Every string field rejects null but accepts an empty string. Code that formats
                // these values can rely on non-null text.
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                // This setter is internal, and within the shown code only Report.Add assigns it.
                // The "0" default stays on any network that was never added to a report.
                _Mark = value;
            }
        }
        /// <summary>
        /// Наименование сети.
        /// </summary>
        public string Name {
            get {
                return _Name;
            }
            set {
                // Until it is set, the field keeps a placeholder text such as "NETWORK_NAME",
                // which would appear as-is in the report.
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _Name = value;
            }
        }
        /// <summary>
        /// Basic Service Set Identifier сети.
        /// </summary>
        public string Bssid {
            get {
                return _Bssid;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _Bssid = value;
            }
        }
        /// <summary>
        /// Номер канала.
        /// </summary>
        public string Channel {
            get {
                return _Channel;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _Channel = value;
            }
        }
        /// <summary>
        /// Режим физического уровня сети.
        /// </summary>
        public string PhysicalLayerMode {
            get {
                return _PhysicalLayerMode;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _PhysicalLayerMode = value;
            }
        }
        /// <summary>
        /// Режим безопасности сети.
        /// </summary>
        public string SecurityMode {
            get {
                return _SecurityMode;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _SecurityMode = value;
            }
        }
        /// <summary>
        /// Мощность сигнала сети.
        /// </summary>
        public string MaxSignalLevel {
            get {
                return _MaxSignalLevel;
            }
            set {
                // The value is kept as display text with no parsing. Units and formatting are
                // whatever the caller supplies.
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _MaxSignalLevel = value;
            }
        }
        /// <summary>
        /// Максимальное отношение сигнал/шум.
        /// </summary>
        public string MaxSignalToInterferenceRatio {
            get {
                return _MaxSignalToInterferenceRatio;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _MaxSignalToInterferenceRatio = value;
            }
        }
        /// <summary>
        /// Максимальная скорость загрузки из сети.
        /// </summary>
        public string MaxDownloadSpeed {
            get {
                return _MaxDownloadSpeed;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _MaxDownloadSpeed = value;
            }
        }
        /// <summary>
        /// Максимальная скорость выгрузки в сеть.
        /// </summary>
        public string MaxUploadSpeed {
            get {
                return _MaxUploadSpeed;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _MaxUploadSpeed = value;
            }
        }
        /// <summary>
        /// Максимальный битрейт сети.
        /// </summary>
        public string MaxWirelessTransmitRate {
            get {
                return _MaxWirelessTransmitRate;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", Errors.ARGUMENT_IS_NULL);
                }
                _MaxWirelessTransmitRate = value;
            }
        }
        /// <summary>
        /// Данные об отчете.
        /// </summary>
        internal Report ParentReport { get; set; }
        /// <summary>
        /// Содержит идентификатор сети.
        /// </summary>
        private string _Mark = "0";
        /// <summary>
        /// Содержит наименование сети.
        /// </summary>
        private string _Name = "NETWORK_NAME";
        /// <summary>
        /// Содержит Basic Service Set Identifier сети.
        /// </summary>
        private string _Bssid = "NETWORK_BSSID";
        /// <summary>
        /// Содержит номер канала.
        /// </summary>
        private string _Channel = "NETWORK_CHANNEL";
        /// <summary>
        /// Содержит режим физического уровня сети.
        /// </summary>
        private string _PhysicalLayerMode = "NETWORK_PHYSICAL_LAYER_MODE";
        /// <summary>
        /// Содержит режим безопасности сети.
        /// </summary>
        private string _SecurityMode = "NETWORK_SECURITY_MODE";
        /// <summary>
        /// Содержит мощность сигнала сети.
        /// </summary>
        private string _MaxSignalLevel = "NETWORK_MAX_SIGNAL_LEVEL";
        /// <summary>
        /// Содержит максимальное отношения сигнал/шум.
        /// </summary>
        private string _MaxSignalToInterferenceRatio = "NETWORK_MAX_SIGNAL_TO_INTERFERENCE_RATIO";
        /// <summary>
        /// Содержит максимальную скорость приема из сети.
        /// </summary>
        private string _MaxDownloadSpeed = "NETWORK_MAX_DOWNLOAD_SPEED";
        /// <summary>
        /// Содержит максимальную скорость передачи в сеть.
        /// </summary>
        private string _MaxUploadSpeed = "NETWORK_MAX_UPLOAD_SPEED";
        /// <summary>
        /// Содержит максимальный битрейт сети.
        /// </summary>
        private string _MaxWirelessTransmitRate = "NETWORK_MAX_WIRELESS_TRANSMIT_RATE";
    }
}
