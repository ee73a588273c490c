namespace ZenleTec.Modules.Entities.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenleTec.Modules.Entities.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string SingleCodeString {
            get {
                return ResourceManager.GetString("SingleCodeString", resourceCulture);
            }
        }
        
        public static string MultipleCodeString {
            get {
                return ResourceManager.GetString("MultipleCodeString", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap DRW_PRICE2_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE2_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_PRICE2_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE2_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap DRW_PRICE3_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE3_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_PRICE3_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE3_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap DRW_PRICE4_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE4_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_PRICE4_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE4_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_PRICE5_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE5_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_PRICE5_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_PRICE5_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY2_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY2_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY2_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY2_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY3_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY3_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY3_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY3_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY4_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY4_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY4_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY4_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY5_SMALL {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY5_SMALL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DRW_SIGNAL_BUY5_SMALL1 {
            get {
                object obj = ResourceManager.GetObject("DRW_SIGNAL_BUY5_SMALL1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap LineStyle_Dash {
            get {
                object obj = ResourceManager.GetObject("LineStyle_Dash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineStyle_DashDot {
            get {
                object obj = ResourceManager.GetObject("LineStyle_DashDot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineStyle_DashDotDot {
            get {
                object obj = ResourceManager.GetObject("LineStyle_DashDotDot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineStyle_Dot {
            get {
                object obj = ResourceManager.GetObject("LineStyle_Dot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineStyle_Fill {
            get {
                object obj = ResourceManager.GetObject("LineStyle_Fill", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineStyle_Hollow {
            get {
                object obj = ResourceManager.GetObject("LineStyle_Hollow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineStyle_Solid {
            get {
                object obj = ResourceManager.GetObject("LineStyle_Solid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap LineWidth1 {
            get {
                object obj = ResourceManager.GetObject("LineWidth1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineWidth2 {
            get {
                object obj = ResourceManager.GetObject("LineWidth2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineWidth3 {
            get {
                object obj = ResourceManager.GetObject("LineWidth3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineWidth4 {
            get {
                object obj = ResourceManager.GetObject("LineWidth4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineWidth5 {
            get {
                object obj = ResourceManager.GetObject("LineWidth5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineWidth6 {
            get {
                object obj = ResourceManager.GetObject("LineWidth6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LineWidth7 {
            get {
                object obj = ResourceManager.GetObject("LineWidth7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
