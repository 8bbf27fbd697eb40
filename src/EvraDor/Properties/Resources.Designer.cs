namespace EvraDor.Properties {
    /// <summary>
    ///   Trida typu with pro lokalizaci apod.
    /// </summary>
    // Trida byla automaticky vygenerovana pomoci programu StronglyTypedResourceBuilder
    // s pouzitim nastroje  verze 17.0.0.0.
    // Chcete-li pridat nebo odebrat clena, upravte soubor prostredku .ResX a spuste program ResGen
    // s prepinacem /str nebo restartujte aplikaci Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vraci v mezipameti ulozenou instanci ResourceManager pouzivanou touto tridou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EvraDor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Prepise vlastnost CurrentUICulture aktualniho vlakna prostrednictvim
        ///   tohoto tridniho prostredku.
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
        ///   Hleda lokalizovany prostredek typu byte[].
        /// </summary>
        public static byte[] fa_brands_400 {
            get {
                object obj = ResourceManager.GetObject("fa_brands_400", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Hleda lokalizovany prostredek typu byte[].
        /// </summary>
        public static byte[] fa_duotone_900 {
            get {
                object obj = ResourceManager.GetObject("fa_duotone_900", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Hleda lokalizovany prostredek typu byte[].
        /// </summary>
        public static byte[] fa_light_300 {
            get {
                object obj = ResourceManager.GetObject("fa_light_300", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Hleda lokalizovany prostredek typu byte[].
        /// </summary>
        public static byte[] fa_regular_400 {
            get {
                object obj = ResourceManager.GetObject("fa_regular_400", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Hleda lokalizovany prostredek typu byte[].
        /// </summary>
        public static byte[] fa_solid_900 {
            get {
                object obj = ResourceManager.GetObject("fa_solid_900", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Hleda lokalizovany prostredek typu System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon LOGO_projekt {
            get {
                object obj = ResourceManager.GetObject("LOGO_projekt", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
