namespace IxriRia.Meta.UserControl.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxriRia.Meta.UserControl.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap _16_mCreateCategory {
            get {
                object obj = ResourceManager.GetObject("16_mCreateCategory", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _16_mDeleteCategory {
            get {
                object obj = ResourceManager.GetObject("16_mDeleteCategory", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _16_mEdit {
            get {
                object obj = ResourceManager.GetObject("16_mEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _16_mExit {
            get {
                object obj = ResourceManager.GetObject("16_mExit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _16_mOpenMeta {
            get {
                object obj = ResourceManager.GetObject("16_mOpenMeta", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _16_search {
            get {
                object obj = ResourceManager.GetObject("16_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ActiproSoftware_CSS {
            get {
                return ResourceManager.GetString("ActiproSoftware_CSS", resourceCulture);
            }
        }
        
        internal static string ActiproSoftware_HTML {
            get {
                return ResourceManager.GetString("ActiproSoftware_HTML", resourceCulture);
            }
        }
        
        internal static string ActiproSoftware_JScript {
            get {
                return ResourceManager.GetString("ActiproSoftware_JScript", resourceCulture);
            }
        }
        
        internal static string ActiproSoftware_SQL {
            get {
                return ResourceManager.GetString("ActiproSoftware_SQL", resourceCulture);
            }
        }
        
        internal static string ActiproSoftware_VBScript {
            get {
                return ResourceManager.GetString("ActiproSoftware_VBScript", resourceCulture);
            }
        }
        
        internal static string ActiproSoftware_XML {
            get {
                return ResourceManager.GetString("ActiproSoftware_XML", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap addcalculation {
            get {
                object obj = ResourceManager.GetObject("addcalculation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap addfolder {
            get {
                object obj = ResourceManager.GetObject("addfolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dbcon {
            get {
                object obj = ResourceManager.GetObject("dbcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap delete_calculation_field {
            get {
                object obj = ResourceManager.GetObject("delete_calculation_field", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Filter {
            get {
                object obj = ResourceManager.GetObject("Filter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap meta_btn_01 {
            get {
                object obj = ResourceManager.GetObject("meta_btn_01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap meta_btn_011 {
            get {
                object obj = ResourceManager.GetObject("meta_btn_011", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap meta_btn_012 {
            get {
                object obj = ResourceManager.GetObject("meta_btn_012", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap meta_btn_02 {
            get {
                object obj = ResourceManager.GetObject("meta_btn_02", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap meta_btn_03 {
            get {
                object obj = ResourceManager.GetObject("meta_btn_03", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap meta_btn_04 {
            get {
                object obj = ResourceManager.GetObject("meta_btn_04", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap modify_calculation_field {
            get {
                object obj = ResourceManager.GetObject("modify_calculation_field", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MSSQL_EN {
            get {
                return ResourceManager.GetString("MSSQL_EN", resourceCulture);
            }
        }
        
        internal static string MSSQL_KR {
            get {
                return ResourceManager.GetString("MSSQL_KR", resourceCulture);
            }
        }
        
        internal static string Oracle_EN {
            get {
                return ResourceManager.GetString("Oracle_EN", resourceCulture);
            }
        }
        
        internal static string Oracle_KR {
            get {
                return ResourceManager.GetString("Oracle_KR", resourceCulture);
            }
        }
    }
}
