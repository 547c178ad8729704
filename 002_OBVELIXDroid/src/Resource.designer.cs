#pragma warning disable 1591

    namespace OBVELIX.Droid {
        
        
        /// <summary>
        ///  Fallback class for constants that would otherwise be generated in
        ///  Resource. This should only ever be used by the designer, if for some reason a
        ///  string value cannot generated normally.
        ///  Any user code should <i>always</i> use the constant from the Resource
        ///  class, not from this class!
        ///  Any value set here will be overwritten the next time the project
        ///  is built, so don't put any important values here.
        /// </summary>
        /// <example>
        /// int myString = Resource.String.my_string;
        /// </example>
        public partial class Resource {
            
            public partial class Attribute {
                static Attribute() {
                    global::Android.Runtime.ResourceIdManager.UpdateIdValues();
                }
                
                private Attribute() {
                }
            }
            
            public class Boolean {
                
                // aapt resource value: 0x7f040000
                public const int abc_action_bar_embed_tabs = 2130968576;
                
                // aapt resource value: 0x7f040001
                public const int abc_config_actionMenuItemAllCaps = 2130968577;
                
                // aapt resource value: 0x7f040002
                public const int mtrl_btn_textappearance_all_caps = 2130968578;
                
                static Boolean() {
                    global::Android.Runtime.ResourceIdManager.UpdateIdValues();
                }
                
                private Boolean() {
                }
            }
        }
    }
#pragma warning restore 1591
