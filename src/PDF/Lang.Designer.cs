namespace PDF {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PDF.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal.
        /// </summary>
        public static string ADR_CTS_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_CTS_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Duration.
        /// </summary>
        public static string ADR_GEN_COL_DURATION {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную End Time.
        /// </summary>
        public static string ADR_GEN_COL_END_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_END_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Index.
        /// </summary>
        public static string ADR_GEN_COL_INDEX {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_INDEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Name.
        /// </summary>
        public static string ADR_GEN_COL_NAME {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Scan Point Count.
        /// </summary>
        public static string ADR_GEN_COL_SCAN_POINT_COUNT {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_SCAN_POINT_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Snapshot Count.
        /// </summary>
        public static string ADR_GEN_COL_SNAPSHOT_COUNT {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_SNAPSHOT_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Start Time.
        /// </summary>
        public static string ADR_GEN_COL_START_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_COL_START_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Сompany.
        /// </summary>
        public static string ADR_GEN_COMPANY {
            get {
                return ResourceManager.GetString("ADR_GEN_COMPANY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Сustomer.
        /// </summary>
        public static string ADR_GEN_CUSTOMER {
            get {
                return ResourceManager.GetString("ADR_GEN_CUSTOMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Survey ended.
        /// </summary>
        public static string ADR_GEN_END_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_END_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal.
        /// </summary>
        public static string ADR_GEN_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_GEN_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Location.
        /// </summary>
        public static string ADR_GEN_LOCATION {
            get {
                return ResourceManager.GetString("ADR_GEN_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Project.
        /// </summary>
        public static string ADR_GEN_PROJECT {
            get {
                return ResourceManager.GetString("ADR_GEN_PROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Survey started.
        /// </summary>
        public static string ADR_GEN_START_TIME {
            get {
                return ResourceManager.GetString("ADR_GEN_START_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную General Summary.
        /// </summary>
        public static string ADR_GEN_SUMMARY {
            get {
                return ResourceManager.GetString("ADR_GEN_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Survey Performer.
        /// </summary>
        public static string ADR_GEN_SURVEYOR {
            get {
                return ResourceManager.GetString("ADR_GEN_SURVEYOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Survey Duration.
        /// </summary>
        public static string ADR_GEN_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("ADR_GEN_TOTAL_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную <paramref name="c:2"/> Network Report of survey <paramref name="p:1"/>. Scan zone <paramref name="z:3"/>. Visualization <paramref name="v:4"/>..
        /// </summary>
        /// <param name="c:2">
        ///   The &quot;COPYRIGHTS&quot; custom report component.
        /// </param>
        /// <param name="p:1">
        ///   The &quot;PROJECT&quot; custom report component.
        /// </param>
        /// <param name="v:4">
        ///   The &quot;VISUALIZATION&quot; custom report component.
        /// </param>
        /// <param name="z:3">
        ///   The &quot;ZONE&quot; custom report component.
        /// </param>
        public static string ADR_RNT_SIMPLE {
            get {
                return ResourceManager.GetString("ADR_RNT_SIMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную <paramref name="c:4"/> Network Report of survey &lt;paramref name=&quot;p:1&quot;/&gt;, performed by &lt;paramref name=&quot;s:2&quot;/&gt; of &lt;paramref name=&quot;a:3&quot;/&gt;. Scan zone &lt;paramref name=&quot;z:5&quot;/&gt;. Visualization &lt;paramref name=&quot;v:6&quot;/&gt;..
        /// </summary>
        /// <param name="a:3">
        ///   The &quot;COMPANY&quot; custom report component.
        /// </param>
        /// <param name="c:4">
        ///   The &quot;COPYRIGHTS&quot; custom report component.
        /// </param>
        /// <param name="p:1">
        ///   The &quot;PROJECT&quot; custom report component.
        /// </param>
        /// <param name="s:2">
        ///   The &quot;SURVEYOR&quot; custom report component.
        /// </param>
        /// <param name="v:6">
        ///   The &quot;VISUALIZATION&quot; custom report component.
        /// </param>
        /// <param name="z:5">
        ///   The &quot;ZONE&quot; custom report component.
        /// </param>
        public static string ADR_RNT_SURVEYOR_AND_COMPANY {
            get {
                return ResourceManager.GetString("ADR_RNT_SURVEYOR_AND_COMPANY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную <paramref name="c:3"/> Network Report of survey &lt;paramref name=&quot;p:1&quot;/&gt;, performed by &lt;paramref name=&quot;s:2&quot;/&gt;. Scan zone &lt;paramref name=&quot;z:4&quot;/&gt;. Visualization &lt;paramref name=&quot;v:5&quot;/&gt;..
        /// </summary>
        /// <param name="c:3">
        ///   The &quot;COPYRIGHTS&quot; custom report component.
        /// </param>
        /// <param name="p:1">
        ///   The &quot;PROJECT&quot; custom report component.
        /// </param>
        /// <param name="s:2">
        ///   The &quot;SURVEYOR&quot; custom report component.
        /// </param>
        /// <param name="v:5">
        ///   The &quot;VISUALIZATION&quot; custom report component.
        /// </param>
        /// <param name="z:4">
        ///   The &quot;ZONE&quot; custom report component.
        /// </param>
        public static string ADR_RNT_SURVEYOR_ONLY {
            get {
                return ResourceManager.GetString("ADR_RNT_SURVEYOR_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную This snapshot was taken at [big roman]end[/big roman] (<paramref name="e:0"/>)..
        /// </summary>
        /// <param name="e:0">
        ///   The "END_TIME" custom report component.
        /// </param>
        public static string ADR_SN_END_TIME {
            get {
                return ResourceManager.GetString("ADR_SN_END_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal detailed information about <paramref name="n:0"/> snapshot.
        /// </summary>
        /// <param name="n:0">
        ///   The &quot;SNAPSHOT_NAME&quot; custom report component.
        /// </param>
        public static string ADR_SN_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_SN_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную This snapshot was taken at [big roman]beginning[/big roman] (<paramref name="s:0"/>)..
        /// </summary>
        /// <param name="s:0">
        ///   The &quot;START_TIME&quot; custom report component.
        /// </param>
        public static string ADR_SN_START_TIME {
            get {
                return ResourceManager.GetString("ADR_SN_START_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную During this snapshot <paramref name="p:0"/> measurement point was collected..
        /// </summary>
        /// <param name="p:0">
        ///   The &quot;POINT_COUNT&quot; custom report component.
        /// </param>
        public static string ADR_SN_SUMMARY {
            get {
                return ResourceManager.GetString("ADR_SN_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Measurement for this snapshot was performed for <paramref name="d:1"/> (<paramref name="s:0"/> second(s))..
        /// </summary>
        /// <param name="d:1">
        ///   The "DURATION_TIME" custom report component.
        /// </param>
        /// <param name="s:0">
        ///   The "DURATION_SECONDS" custom report component.
        /// </param>
        public static string ADR_SN_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("ADR_SN_TOTAL_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную 00:00:00.
        /// </summary>
        public static string ADR_TIME_FORMAT {
            get {
                return ResourceManager.GetString("ADR_TIME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Prepared by:.
        /// </summary>
        public static string ADR_TL_BY {
            get {
                return ResourceManager.GetString("ADR_TL_BY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку со сведениями об авторских правах.
        /// </summary>
        public static string ADR_TL_COPYRIGHTS {
            get {
                return ResourceManager.GetString("ADR_TL_COPYRIGHTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Designed for:.
        /// </summary>
        public static string ADR_TL_FOR {
            get {
                return ResourceManager.GetString("ADR_TL_FOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Procured by:.
        /// </summary>
        public static string ADR_TL_FROM {
            get {
                return ResourceManager.GetString("ADR_TL_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal.
        /// </summary>
        public static string ADR_TL_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_TL_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную BSSID.
        /// </summary>
        public static string ADR_VSL_COL_BSSID {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_BSSID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Channel.
        /// </summary>
        public static string ADR_VSL_COL_CHANNEL {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_CHANNEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Index.
        /// </summary>
        public static string ADR_VSL_COL_INDEX {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_INDEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum DL Speed.
        /// </summary>
        public static string ADR_VSL_COL_MAX_DOWNLOAD_SPEED {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_DOWNLOAD_SPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum RSSI.
        /// </summary>
        public static string ADR_VSL_COL_MAX_RSSI {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_RSSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum SIR.
        /// </summary>
        public static string ADR_VSL_COL_MAX_SIR {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_SIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum UL Speed.
        /// </summary>
        public static string ADR_VSL_COL_MAX_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Max Bitrate.
        /// </summary>
        public static string ADR_VSL_COL_MAX_WIRELESS_TRANSMIT_RATE {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_MAX_WIRELESS_TRANSMIT_RATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Name.
        /// </summary>
        public static string ADR_VSL_COL_NAME {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Phy Mode.
        /// </summary>
        public static string ADR_VSL_COL_PHY_MODE {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_PHY_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Security.
        /// </summary>
        public static string ADR_VSL_COL_SECURITY_MODE {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_SECURITY_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Vendor.
        /// </summary>
        public static string ADR_VSL_COL_VENDOR {
            get {
                return ResourceManager.GetString("ADR_VSL_COL_VENDOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную External images and annotations.
        /// </summary>
        public static string ADR_VSL_EXTERNAL_IMAGES {
            get {
                return ResourceManager.GetString("ADR_VSL_EXTERNAL_IMAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal.
        /// </summary>
        public static string ADR_VSL_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_VSL_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную The figure contains <paramref name="f:0"/>, the more is the better. The image was built by <paramref name="h:1"/>..
        /// </summary>
        /// <param name="f:0">
        ///   The &quot;VISUALIZATION_FUNCTION&quot; custom report component.
        /// </param>
        /// <param name="h:1">
        ///   The &quot;VISUALIZATION_HANDLER&quot; custom report component.
        /// </param>
        public static string ADR_VSL_IMAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("ADR_VSL_IMAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную The colour corresponds to the value of <paramref name="c:0"/> and depends on its range: <paramref name="r:1"/>..
        /// </summary>
        /// <param name="c:0">
        ///   The &quot;VISUALIZATION_CATEGORY&quot; custom report component.
        /// </param>
        /// <param name="r:1">
        ///   The &quot;VISUALIZATION_RANGE&quot; custom report component.
        /// </param>
        public static string ADR_VSL_LEGEND {
            get {
                return ResourceManager.GetString("ADR_VSL_LEGEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную The figure contains <paramref name="f:0"/>. The image was built by <paramref name="h:1"/>..
        /// </summary>
        /// <param name="f:0">
        ///   The &quot;VISUALIZATION_FUNCTION&quot; custom report component.
        /// </param>
        /// <param name="h:1">
        ///   The &quot;VISUALIZATION_HANDLER&quot; custom report component.
        /// </param>
        public static string ADR_VSL_PARAMETERS {
            get {
                return ResourceManager.GetString("ADR_VSL_PARAMETERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal information about <paramref name="s:0"/> visualization of <paramref name="h:1"/> handler..
        /// </summary>
        /// <param name="h:1">
        ///   The &quot;VISUALIZATION_HANDLER&quot; custom report component.
        /// </param>
        /// <param name="s:0">
        ///   The &quot;VISUALIZATION_NAME&quot; custom report component.
        /// </param>
        public static string ADR_VSL_SUBHEADER {
            get {
                return ResourceManager.GetString("ADR_VSL_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Duration.
        /// </summary>
        public static string ADR_ZN_COL_DURATION {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную End Time.
        /// </summary>
        public static string ADR_ZN_COL_END_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_END_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Index.
        /// </summary>
        public static string ADR_ZN_COL_INDEX {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_INDEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Name.
        /// </summary>
        public static string ADR_ZN_COL_NAME {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Scan Point Count.
        /// </summary>
        public static string ADR_ZN_COL_SCAN_POINT_COUNT {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_SCAN_POINT_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Start Time.
        /// </summary>
        public static string ADR_ZN_COL_START_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_COL_START_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Scan ended.
        /// </summary>
        public static string ADR_ZN_END_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_END_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal.
        /// </summary>
        public static string ADR_ZN_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("ADR_ZN_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Scan zone size.
        /// </summary>
        public static string ADR_ZN_MAP_SIZE {
            get {
                return ResourceManager.GetString("ADR_ZN_MAP_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную [big roman]<paramref name="w:0"/> x <paramref name="h:1"/>[/big roman] metr(s)..
        /// </summary>
        /// <param name="h:1">
        ///   The &quot;WIDTH&quot; custom report component.
        /// </param>
        /// <param name="w:0">
        ///   The &quot;HEIGHT&quot; custom report component.
        /// </param>
        public static string ADR_ZN_MAP_SIZE_FORMAT {
            get {
                return ResourceManager.GetString("ADR_ZN_MAP_SIZE_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Scan began.
        /// </summary>
        public static string ADR_ZN_START_TIME {
            get {
                return ResourceManager.GetString("ADR_ZN_START_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную General zone summary.
        /// </summary>
        public static string ADR_ZN_SUMMARY {
            get {
                return ResourceManager.GetString("ADR_ZN_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Zone Scanning Duration.
        /// </summary>
        public static string ADR_ZN_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("ADR_ZN_TOTAL_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную hours.
        /// </summary>
        public static string GLOB_HOURS {
            get {
                return ResourceManager.GetString("GLOB_HOURS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную minutes.
        /// </summary>
        public static string GLOB_MINUTES {
            get {
                return ResourceManager.GetString("GLOB_MINUTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную BSSID.
        /// </summary>
        public static string QR_COL_BSSID {
            get {
                return ResourceManager.GetString("QR_COL_BSSID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Channel.
        /// </summary>
        public static string QR_COL_CHANNEL {
            get {
                return ResourceManager.GetString("QR_COL_CHANNEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Index.
        /// </summary>
        public static string QR_COL_INDEX {
            get {
                return ResourceManager.GetString("QR_COL_INDEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum DL Speed.
        /// </summary>
        public static string QR_COL_MAX_DOWNLOAD_SPEED {
            get {
                return ResourceManager.GetString("QR_COL_MAX_DOWNLOAD_SPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum Power.
        /// </summary>
        public static string QR_COL_MAX_RSSI {
            get {
                return ResourceManager.GetString("QR_COL_MAX_RSSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum SIR.
        /// </summary>
        public static string QR_COL_MAX_SIR {
            get {
                return ResourceManager.GetString("QR_COL_MAX_SIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Maximum UL Speed.
        /// </summary>
        public static string QR_COL_MAX_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("QR_COL_MAX_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Max Bitrate.
        /// </summary>
        public static string QR_COL_MAX_WIRELESS_TRANSMIT_RATE {
            get {
                return ResourceManager.GetString("QR_COL_MAX_WIRELESS_TRANSMIT_RATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Name.
        /// </summary>
        public static string QR_COL_NAME {
            get {
                return ResourceManager.GetString("QR_COL_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Phy Mode.
        /// </summary>
        public static string QR_COL_PHY_MODE {
            get {
                return ResourceManager.GetString("QR_COL_PHY_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Security.
        /// </summary>
        public static string QR_COL_SECURITY_MODE {
            get {
                return ResourceManager.GetString("QR_COL_SECURITY_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку со сведениями об авторских правах.
        /// </summary>
        public static string QR_COPYRIGHTS {
            get {
                return ResourceManager.GetString("QR_COPYRIGHTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Normal.
        /// </summary>
        public static string QR_HEADER_NORMAL {
            get {
                return ResourceManager.GetString("QR_HEADER_NORMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Page.
        /// </summary>
        public static string QR_PAGE {
            get {
                return ResourceManager.GetString("QR_PAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Snapshot.
        /// </summary>
        public static string QR_SNAPSHOT {
            get {
                return ResourceManager.GetString("QR_SNAPSHOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную 00:00:00.
        /// </summary>
        public static string QR_TIME_FORMAT {
            get {
                return ResourceManager.GetString("QR_TIME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Time Interval.
        /// </summary>
        public static string QR_TIME_INTERVAL {
            get {
                return ResourceManager.GetString("QR_TIME_INTERVAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Duration.
        /// </summary>
        public static string QR_TOTAL_DURATION {
            get {
                return ResourceManager.GetString("QR_TOTAL_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Scan Zone.
        /// </summary>
        public static string QR_ZONE {
            get {
                return ResourceManager.GetString("QR_ZONE", resourceCulture);
            }
        }
    }
}
