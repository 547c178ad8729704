#pragma warning disable 1591

namespace OBVELIX.Droid {
    
    
    /// <summary>
    ///  图片、字符串资源提供者
    /// </summary>
    public partial class Resource {
        
        /// <summary>
        ///  属性资源
        /// </summary>
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        /// <summary>
        ///  XML相关文件资源
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.1.99.94")]
        public partial class Xml {
            // aapt resource value: 0x7f0e0000
            public const int filepaths = 2131820544;
            
            // aapt resource value: 0x7f0e0001
            public const int image_share_filepaths = 2131820545;
            
            // aapt resource value: 0x7f0e0002
            public const int microsoft_maui_essentials_fileprovider_file_paths = 2131820546;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
