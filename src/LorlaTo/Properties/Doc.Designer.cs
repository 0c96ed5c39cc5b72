namespace LorlaTo.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Doc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Doc() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorlaTo.Properties.Doc", typeof(Doc).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ADR_CTS_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_CTS_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_DURATION {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_DURATION", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_END_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_END_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_INDEX {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_INDEX", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_NAME {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_NAME", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_SCAN_POINT_COUNT {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_SCAN_POINT_COUNT", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_SNAPSHOT_COUNT {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_SNAPSHOT_COUNT", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COL_START_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_START_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_COMPANY {
            get {
                return ResourceManager.GetString("ADR_GEN_COMPANY", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_CUSTOMER {
            get {
                return ResourceManager.GetString("ADR_GEN_CUSTOMER", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_END_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_END_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_GEN_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_LOCATION {
            get {
                return ResourceManager.GetString("ADR_GEN_LOCATION", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_PROJECT {
            get {
                return ResourceManager.GetString("ADR_GEN_PROJECT", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_START_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_START_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_SUMMARY {
            get {
                return ResourceManager.GetString("ADR_GEN_SUMMARY", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_SURVEYOR {
            get {
                return ResourceManager.GetString("ADR_GEN_SURVEYOR", resourceCulture);
            }
        }
        
        internal static string ADR_GEN_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("ADR_GEN_TOTAL_DURATION", resourceCulture);
            }
        }
        
        internal static string ADR_RNT_SIMPLE {
            get {
                return ResourceManager.GetString("ADR_RNT_SIMPLE", resourceCulture);
            }
        }
        
        internal static string ADR_RNT_SURVEYOR_AND_COMPANY {
            get {
                return ResourceManager.GetString("ADR_RNT_SURVEYOR_AND_COMPANY", resourceCulture);
            }
        }
        
        internal static string ADR_RNT_SURVEYOR_ONLY {
            get {
                return ResourceManager.GetString("ADR_RNT_SURVEYOR_ONLY", resourceCulture);
            }
        }
        
        internal static string ADR_SN_END_TIME {
            get {
                return ResourceManager.GetString("ADR_SN_END_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_SN_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_SN_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string ADR_SN_START_TIME {
            get {
                return ResourceManager.GetString("ADR_SN_START_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_SN_SUMMARY {
            get {
                return ResourceManager.GetString("ADR_SN_SUMMARY", resourceCulture);
            }
        }
        
        internal static string ADR_SN_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("ADR_SN_TOTAL_DURATION", resourceCulture);
            }
        }
        
        internal static string ADR_TIME_FORMAT {
            get {
                return ResourceManager.GetString("ADR_TIME_FORMAT", resourceCulture);
            }
        }
        
        internal static string ADR_TL_BY {
            get {
                return ResourceManager.GetString("ADR_TL_BY", resourceCulture);
            }
        }
        
        internal static string ADR_TL_COPYRIGHTS {
            get {
                return ResourceManager.GetString("ADR_TL_COPYRIGHTS", resourceCulture);
            }
        }
        
        internal static string ADR_TL_FOR {
            get {
                return ResourceManager.GetString("ADR_TL_FOR", resourceCulture);
            }
        }
        
        internal static string ADR_TL_FROM {
            get {
                return ResourceManager.GetString("ADR_TL_FROM", resourceCulture);
            }
        }
        
        internal static string ADR_TL_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_TL_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_BSSID {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_BSSID", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_CHANNEL {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_CHANNEL", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_INDEX {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_INDEX", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_MAX_DOWNLOAD_SPEED {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_DOWNLOAD_SPEED", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_MAX_RSSI {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_RSSI", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_MAX_SIR {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_SIR", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_MAX_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_MAX_WIRELESS_TRANSMIT_RATE {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_WIRELESS_TRANSMIT_RATE", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_NAME {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_NAME", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_PHY_MODE {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_PHY_MODE", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_SECURITY_MODE {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_SECURITY_MODE", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_COL_VENDOR {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_VENDOR", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_EXTERNAL_IMAGES {
            get {
                return ResourceManager.GetString("ADR_VSL_EXTERNAL_IMAGES", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_VSL_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_IMAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("ADR_VSL_IMAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_LEGEND {
            get {
                return ResourceManager.GetString("ADR_VSL_LEGEND", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_PARAMETERS {
            get {
                return ResourceManager.GetString("ADR_VSL_PARAMETERS", resourceCulture);
            }
        }
        
        internal static string ADR_VSL_SUBHEADER {
            get {
                return ResourceManager.GetString("ADR_VSL_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_COL_DURATION {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_DURATION", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_COL_END_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_END_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_COL_INDEX {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_INDEX", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_COL_NAME {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_NAME", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_COL_SCAN_POINT_COUNT {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_SCAN_POINT_COUNT", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_COL_START_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_START_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_END_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_END_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_ZN_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_MAP_SIZE {
            get {
                return ResourceManager.GetString("ADR_ZN_MAP_SIZE", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_MAP_SIZE_FORMAT {
            get {
                return ResourceManager.GetString("ADR_ZN_MAP_SIZE_FORMAT", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_START_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_START_TIME", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_SUMMARY {
            get {
                return ResourceManager.GetString("ADR_ZN_SUMMARY", resourceCulture);
            }
        }
        
        internal static string ADR_ZN_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("ADR_ZN_TOTAL_DURATION", resourceCulture);
            }
        }
        
        internal static string GLOB_HOURS {
            get {
                return ResourceManager.GetString("GLOB_HOURS", resourceCulture);
            }
        }
        
        internal static string GLOB_MINUTES {
            get {
                return ResourceManager.GetString("GLOB_MINUTES", resourceCulture);
            }
        }
        
        internal static string QR_COL_BSSID {
            get {
                return ResourceManager.GetString("QR_COL_BSSID", resourceCulture);
            }
        }
        
        internal static string QR_COL_CHANNEL {
            get {
                return ResourceManager.GetString("QR_COL_CHANNEL", resourceCulture);
            }
        }
        
        internal static string QR_COL_INDEX {
            get {
                return ResourceManager.GetString("QR_COL_INDEX", resourceCulture);
            }
        }
        
        internal static string QR_COL_MAX_DOWNLOAD_SPEED {
            get {
                return ResourceManager.GetString("QR_COL_MAX_DOWNLOAD_SPEED", resourceCulture);
            }
        }
        
        internal static string QR_COL_MAX_RSSI {
            get {
                return ResourceManager.GetString("QR_COL_MAX_RSSI", resourceCulture);
            }
        }
        
        internal static string QR_COL_MAX_SIR {
            get {
                return ResourceManager.GetString("QR_COL_MAX_SIR", resourceCulture);
            }
        }
        
        internal static string QR_COL_MAX_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("QR_COL_MAX_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        internal static string QR_COL_MAX_WIRELESS_TRANSMIT_RATE {
            get {
                return ResourceManager.GetString("QR_COL_MAX_WIRELESS_TRANSMIT_RATE", resourceCulture);
            }
        }
        
        internal static string QR_COL_NAME {
            get {
                return ResourceManager.GetString("QR_COL_NAME", resourceCulture);
            }
        }
        
        internal static string QR_COL_PHY_MODE {
            get {
                return ResourceManager.GetString("QR_COL_PHY_MODE", resourceCulture);
            }
        }
        
        internal static string QR_COL_SECURITY_MODE {
            get {
                return ResourceManager.GetString("QR_COL_SECURITY_MODE", resourceCulture);
            }
        }
        
        internal static string QR_COPYRIGHTS {
            get {
                return ResourceManager.GetString("QR_COPYRIGHTS", resourceCulture);
            }
        }
        
        internal static string QR_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("QR_HEADER_NORMAL", resourceCulture);
            }
        }
        
        internal static string QR_PAGE {
            get {
                return ResourceManager.GetString("QR_PAGE", resourceCulture);
            }
        }
        
        internal static string QR_SNAPSHOT {
            get {
                return ResourceManager.GetString("QR_SNAPSHOT", resourceCulture);
            }
        }
        
        internal static string QR_TIME_FORMAT {
            get {
                return ResourceManager.GetString("QR_TIME_FORMAT", resourceCulture);
            }
        }
        
        internal static string QR_TIME_INTERVAL {
            get {
                return ResourceManager.GetString("QR_TIME_INTERVAL", resourceCulture);
            }
        }
        
        internal static string QR_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("QR_TOTAL_DURATION", resourceCulture);
            }
        }
        
        internal static string QR_ZONE {
            get {
                return ResourceManager.GetString("QR_ZONE", resourceCulture);
            }
        }
    }
}
