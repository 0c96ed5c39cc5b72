namespace PDF {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Errors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Errors() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PDF.Errors", typeof(Errors).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Значением параметра не может быть null..
        /// </summary>
        internal static string ARGUMENT_IS_NULL {
            get {
                return ResourceManager.GetString("ARGUMENT_IS_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Значение параметра находится вне допустимого диапазона..
        /// </summary>
        internal static string ARGUMENT_IS_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("ARGUMENT_IS_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Невозможно построить отчет: {0}.
        /// </summary>
        internal static string BUILDING_DOCUMENT_ERROR {
            get {
                return ResourceManager.GetString("BUILDING_DOCUMENT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Данный объект уже добавлен..
        /// </summary>
        internal static string DESCRIPTIOR_IS_ALREADY_ADDED {
            get {
                return ResourceManager.GetString("DESCRIPTIOR_IS_ALREADY_ADDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Невозможно сформировать запись {0} по следующим причинам: значение элемента не определено..
        /// </summary>
        internal static string EMPTY_COLLECTION_ERROR {
            get {
                return ResourceManager.GetString("EMPTY_COLLECTION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Невозможно создать файл {0}: {1}.
        /// </summary>
        internal static string FILE_CREATING_ERROR {
            get {
                return ResourceManager.GetString("FILE_CREATING_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Недопустимый индекс..
        /// </summary>
        internal static string INDEX_IS_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("INDEX_IS_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Невозможно сформировать запись с идентификатором {0},причина: {1}.
        /// </summary>
        internal static string RECORD_NOT_FOUND_ERROR {
            get {
                return ResourceManager.GetString("RECORD_NOT_FOUND_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Отчет не подготовлен..
        /// </summary>
        internal static string REPORT_NOT_FOUND_ERROR {
            get {
                return ResourceManager.GetString("REPORT_NOT_FOUND_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Невозможно подготовить отчет по причине: {0}.
        /// </summary>
        internal static string REPORT_PREPARING_ERROR {
            get {
                return ResourceManager.GetString("REPORT_PREPARING_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Невозможно сформировать отчет по причине {0}.
        /// </summary>
        internal static string REPORT_WRITING_ERROR {
            get {
                return ResourceManager.GetString("REPORT_WRITING_ERROR", resourceCulture);
            }
        }
    }
}
