namespace TaldaNex.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TaldaNex.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static global::System.Drawing.Bitmap _1385_Disable_16x16_72 {
            get {
                object obj = ResourceManager.GetObject("_1385_Disable_16x16_72", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BaselineWarning {
            get {
                object obj = ResourceManager.GetObject("BaselineWarning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Arrow_Down_16_n_p {
            get {
                object obj = ResourceManager.GetObject("Blue_Arrow_Down_16_n_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Arrow_Left_16_n_p {
            get {
                object obj = ResourceManager.GetObject("Blue_Arrow_Left_16_n_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Arrow_Right_16_n_p8 {
            get {
                object obj = ResourceManager.GetObject("Blue_Arrow_Right_16_n_p8", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Arrow_Up_16_n_p {
            get {
                object obj = ResourceManager.GetObject("Blue_Arrow_Up_16_n_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Checkmark_16_n_p8 {
            get {
                object obj = ResourceManager.GetObject("Blue_Checkmark_16_n_p8", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Minus_16_h_p8 {
            get {
                object obj = ResourceManager.GetObject("Blue_Minus_16_h_p8", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Blue_Plus_16_n_p {
            get {
                object obj = ResourceManager.GetObject("Blue_Plus_16_n_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Cog_2_16_n_p8 {
            get {
                object obj = ResourceManager.GetObject("Cog_2_16_n_p8", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap debug_16 {
            get {
                object obj = ResourceManager.GetObject("debug_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Error_16 {
            get {
                object obj = ResourceManager.GetObject("Error_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Forbid_Sign_2_16_h_p {
            get {
                object obj = ResourceManager.GetObject("Forbid_Sign_2_16_h_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap info {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap No_Entry_16_h_p {
            get {
                object obj = ResourceManager.GetObject("No_Entry_16_h_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Taldavik_Logo_Logo_Full_Black_L {
            get {
                object obj = ResourceManager.GetObject("Taldavik Logo_Logo Full_Black_L", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap OK_16 {
            get {
                object obj = ResourceManager.GetObject("OK_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Red_Minus_16_n_p8 {
            get {
                object obj = ResourceManager.GetObject("Red_Minus_16_n_p8", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Red_Plus_16_h_p {
            get {
                object obj = ResourceManager.GetObject("Red_Plus_16_h_p", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Tick_Green_16x16 {
            get {
                object obj = ResourceManager.GetObject("Tick_Green_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Warning_16 {
            get {
                object obj = ResourceManager.GetObject("Warning_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
