namespace BelvoTix.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelvoTix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string strAplName {
            get {
                return ResourceManager.GetString("strAplName", resourceCulture);
            }
        }
        
        internal static string strAuthorAdmin {
            get {
                return ResourceManager.GetString("strAuthorAdmin", resourceCulture);
            }
        }
        
        internal static string strAuthorUser {
            get {
                return ResourceManager.GetString("strAuthorUser", resourceCulture);
            }
        }
        
        internal static string strCompanyName {
            get {
                return ResourceManager.GetString("strCompanyName", resourceCulture);
            }
        }
        
        internal static string strDayEveryday {
            get {
                return ResourceManager.GetString("strDayEveryday", resourceCulture);
            }
        }
        
        internal static string strDayFri {
            get {
                return ResourceManager.GetString("strDayFri", resourceCulture);
            }
        }
        
        internal static string strDayMon {
            get {
                return ResourceManager.GetString("strDayMon", resourceCulture);
            }
        }
        
        internal static string strDayMon_Fri {
            get {
                return ResourceManager.GetString("strDayMon_Fri", resourceCulture);
            }
        }
        
        internal static string strDayMon_Sat {
            get {
                return ResourceManager.GetString("strDayMon_Sat", resourceCulture);
            }
        }
        
        internal static string strDaySat {
            get {
                return ResourceManager.GetString("strDaySat", resourceCulture);
            }
        }
        
        internal static string strDaySun {
            get {
                return ResourceManager.GetString("strDaySun", resourceCulture);
            }
        }
        
        internal static string strDayThu {
            get {
                return ResourceManager.GetString("strDayThu", resourceCulture);
            }
        }
        
        internal static string strDayTue {
            get {
                return ResourceManager.GetString("strDayTue", resourceCulture);
            }
        }
        
        internal static string strDayWed {
            get {
                return ResourceManager.GetString("strDayWed", resourceCulture);
            }
        }
        
        internal static string strModScheFormTxt {
            get {
                return ResourceManager.GetString("strModScheFormTxt", resourceCulture);
            }
        }
        
        internal static string strMouseConfFormTxt {
            get {
                return ResourceManager.GetString("strMouseConfFormTxt", resourceCulture);
            }
        }
        
        internal static string strMsgAplErr {
            get {
                return ResourceManager.GetString("strMsgAplErr", resourceCulture);
            }
        }
        
        internal static string strMsgDelSche {
            get {
                return ResourceManager.GetString("strMsgDelSche", resourceCulture);
            }
        }
        
        internal static string strMsgDoubleSche {
            get {
                return ResourceManager.GetString("strMsgDoubleSche", resourceCulture);
            }
        }
        
        internal static string strMsgOverWriteSche {
            get {
                return ResourceManager.GetString("strMsgOverWriteSche", resourceCulture);
            }
        }
        
        internal static string strMsgTitleConfirm {
            get {
                return ResourceManager.GetString("strMsgTitleConfirm", resourceCulture);
            }
        }
        
        internal static string strMsgTitleErr {
            get {
                return ResourceManager.GetString("strMsgTitleErr", resourceCulture);
            }
        }
        
        internal static string strMsgTitleInfo {
            get {
                return ResourceManager.GetString("strMsgTitleInfo", resourceCulture);
            }
        }
        
        internal static string strMsgWrongHost {
            get {
                return ResourceManager.GetString("strMsgWrongHost", resourceCulture);
            }
        }
        
        internal static string strMsgWrongPort {
            get {
                return ResourceManager.GetString("strMsgWrongPort", resourceCulture);
            }
        }
        
        internal static string strNetConfFormTxt {
            get {
                return ResourceManager.GetString("strNetConfFormTxt", resourceCulture);
            }
        }
        
        internal static string strNewScheFormTxt {
            get {
                return ResourceManager.GetString("strNewScheFormTxt", resourceCulture);
            }
        }
        
        internal static string strOff {
            get {
                return ResourceManager.GetString("strOff", resourceCulture);
            }
        }
        
        internal static string strOn {
            get {
                return ResourceManager.GetString("strOn", resourceCulture);
            }
        }
        
        internal static string strRelPathConf {
            get {
                return ResourceManager.GetString("strRelPathConf", resourceCulture);
            }
        }
        
        internal static string strRelPathOpe {
            get {
                return ResourceManager.GetString("strRelPathOpe", resourceCulture);
            }
        }
        
        internal static string strRelPathSche {
            get {
                return ResourceManager.GetString("strRelPathSche", resourceCulture);
            }
        }
    }
}
