/*
 * Exposes images embedded in the assembly's resources as typed Bitmap properties. Each property
 * asks one shared ResourceManager, created on first use, for an object by its resource key. It
 * passes the culture held in resourceCulture and casts the result to Bitmap. Setting Culture
 * beforehand changes which localized resource set later lookups read from; leaving it null lets
 * the manager use the current UI culture.
 */
namespace CalnoVik.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        /// <summary>
        /// Stays null until ResourceManager is first read; after that the one instance serves every
        /// lookup in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, and GetObject treats a null culture as the calling thread's current UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so resources are read without creating an instance.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built on the first read only, so callers that never touch a
                // resource never create it.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded resource file in this
                    // assembly, or lookups throw MissingManifestResourceException instead of
                    // returning images.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalnoVik.Properties.Resources", typeof(Resources).Assembly);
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
            // Every property read after this uses the new culture, since all of them share this
            // static field; Bitmaps already returned keep what they were loaded from.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Property names swap the hyphens in the keys for underscores, so the key
        /// "formclose-hover" becomes formclose_hover. If the key is absent, GetObject returns null
        /// and the cast yields null. An object under the key that is not a Bitmap makes the cast
        /// throw InvalidCastException.
        /// </summary>
        internal static System.Drawing.Bitmap formclose_hover {
            get {
                object obj = ResourceManager.GetObject("formclose-hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Same lookup and cast as formclose_hover, under the key "formclose-normal"; the normal,
        /// hover and pressed images differ only in key.
        /// </summary>
        internal static System.Drawing.Bitmap formclose_normal {
            get {
                object obj = ResourceManager.GetObject("formclose-normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap formclose_pressed {
            get {
                object obj = ResourceManager.GetObject("formclose-pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap formminimize_hover {
            get {
                object obj = ResourceManager.GetObject("formminimize-hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap formminimize_normal {
            get {
                object obj = ResourceManager.GetObject("formminimize-normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap formminimize_pressed {
            get {
                object obj = ResourceManager.GetObject("formminimize-pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_roundright {
            get {
                object obj = ResourceManager.GetObject("icon-roundright", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Keys may contain digits as well as hyphens; "icon26-refresh" maps to icon26_refresh by
        /// the same hyphen-to-underscore rule.
        /// </summary>
        internal static System.Drawing.Bitmap icon26_refresh {
            get {
                object obj = ResourceManager.GetObject("icon26-refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap iconemail {
            get {
                object obj = ResourceManager.GetObject("iconemail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The plain and "-on" images are stored under separate keys, so each has its own property.
        /// </summary>
        internal static System.Drawing.Bitmap iconemail_on {
            get {
                object obj = ResourceManager.GetObject("iconemail-on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap iconfacebook {
            get {
                object obj = ResourceManager.GetObject("iconfacebook", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap iconfacebook_on {
            get {
                object obj = ResourceManager.GetObject("iconfacebook-on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icontwitter {
            get {
                object obj = ResourceManager.GetObject("icontwitter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icontwitter_on {
            get {
                object obj = ResourceManager.GetObject("icontwitter-on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Reads the key "loading32-blue" and returns it as a Bitmap like the others.
        /// </summary>
        internal static System.Drawing.Bitmap loading32_blue {
            get {
                object obj = ResourceManager.GetObject("loading32-blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap star_off {
            get {
                object obj = ResourceManager.GetObject("star-off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Reads the key "start-on" exactly as spelled; a lookup succeeds only when the stored key
        /// matches it character for character.
        /// </summary>
        internal static System.Drawing.Bitmap start_on {
            get {
                object obj = ResourceManager.GetObject("start-on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
