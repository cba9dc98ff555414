/*
 * Exposes images and icons embedded in the assembly as static, typed properties. Each property
 * asks one lazily created ResourceManager for an object by its fixed key. It passes the culture
 * held in Culture and casts the result to Bitmap or Icon. Culture is shared static state, so
 * setting it changes the lookups of every property from then on. This class keeps no copy of the
 * returned objects, so each read performs a new lookup.
 */
namespace Application.Setup {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは ResGen または Visual Studio のようなツールを使用して StronglyTypedResourceBuilder
    // クラスによって自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        /// <summary>
        /// Null until ResourceManager is first read, then created once and reused for every later
        /// lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Passed to every GetObject call; while it stays null, ResourceManager falls back to the
        /// current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is needed to read a resource.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // The null check and the assignment are not locked, so two threads reading at once on
            // first use may each build a manager; the one assigned last is kept.
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded resources in this
                    // assembly, or reading any property fails with
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Application.Setup.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   リソース参照に使われる元のマネージ以外のキャッシュを上書きします。
        ///   すべてのリソース検索について、現在のスレッドの CurrentUICulture プロパティを
        ///   オーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Set this before reading a property to force a culture for all of them; assigning
            // null returns lookups to the thread's UI culture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap app_icon_128 {
            get {
                // GetObject returns null for a key that is not present, and casting null gives
                // null, so a missing image reaches the caller as null; an entry of another type
                // throws InvalidCastException.
                object obj = ResourceManager.GetObject("app_icon_128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap app_icon_32 {
            get {
                // Same pattern with its own key; the key must equal the entry name exactly, since
                // lookups are case sensitive unless IgnoreCase is set.
                object obj = ResourceManager.GetObject("app_icon_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap app_icon_64 {
            get {
                object obj = ResourceManager.GetObject("app_icon_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap app_icon_sub_128 {
            get {
                object obj = ResourceManager.GetObject("app_icon_sub_128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap app_icon_sub_32 {
            get {
                object obj = ResourceManager.GetObject("app_icon_sub_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap app_icon_sub_64 {
            get {
                object obj = ResourceManager.GetObject("app_icon_sub_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap connect_busy {
            get {
                // The connect_* getters differ from one another only by key; the image chosen
                // depends on nothing but that key.
                object obj = ResourceManager.GetObject("connect_busy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap connect_error {
            get {
                object obj = ResourceManager.GetObject("connect_error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap connect_off {
            get {
                object obj = ResourceManager.GetObject("connect_off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap connect_on {
            get {
                object obj = ResourceManager.GetObject("connect_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon exe_icon {
            get {
                // Icon entries are cast to Icon rather than Bitmap, so the type stored in the
                // resource file and the property type must agree.
                object obj = ResourceManager.GetObject("exe_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon exe_icon_sub {
            get {
                object obj = ResourceManager.GetObject("exe_icon_sub", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon form_icon {
            get {
                // SetupProfile.FormIcon returns this value unchanged.
                object obj = ResourceManager.GetObject("form_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon form_icon_sub {
            get {
                object obj = ResourceManager.GetObject("form_icon_sub", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap logo {
            get {
                // SetupProfile.Logo returns this value unchanged.
                object obj = ResourceManager.GetObject("logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
