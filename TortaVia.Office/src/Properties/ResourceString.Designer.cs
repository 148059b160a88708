namespace TortaVia.Office.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceString {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceString() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TortaVia.Office.Properties.ResourceString", typeof(ResourceString).Assembly);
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
        
        internal static string ExcelImportCheckDataNeedColumnWithName {
            get {
                return ResourceManager.GetString("ExcelImportCheckDataNeedColumnWithName", resourceCulture);
            }
        }
        
        internal static string ExcelImportCheckDataUnhandlerError {
            get {
                return ResourceManager.GetString("ExcelImportCheckDataUnhandlerError", resourceCulture);
            }
        }
        
        internal static string ExcelImportOpenFileError {
            get {
                return ResourceManager.GetString("ExcelImportOpenFileError", resourceCulture);
            }
        }
        
        internal static string ExcelImportReadSheetError {
            get {
                return ResourceManager.GetString("ExcelImportReadSheetError", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperExcelTypeError {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperExcelTypeError", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperExtendUnknowSubtypeOfISheet {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperExtendUnknowSubtypeOfISheet", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperFileNotExist {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperFileNotExist", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperNotExcelFile {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperNotExcelFile", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperRowNameToLower {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperRowNameToLower", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperSourseRowIsEmpty {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperSourseRowIsEmpty", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperWorkSheetCopyFail {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperWorkSheetCopyFail", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperWorkSheetNameCanotBeEmpty {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperWorkSheetNameCanotBeEmpty", resourceCulture);
            }
        }
        
        internal static string ExcelNPOIHelperWorkSheetNotExist {
            get {
                return ResourceManager.GetString("ExcelNPOIHelperWorkSheetNotExist", resourceCulture);
            }
        }
        
        internal static string ExcelUtilIllegalCellName {
            get {
                return ResourceManager.GetString("ExcelUtilIllegalCellName", resourceCulture);
            }
        }
        
        internal static string ExcelUtilIllegalColumnName {
            get {
                return ResourceManager.GetString("ExcelUtilIllegalColumnName", resourceCulture);
            }
        }
        
        internal static string ExcelUtilUnknownExcelType {
            get {
                return ResourceManager.GetString("ExcelUtilUnknownExcelType", resourceCulture);
            }
        }
    }
}
