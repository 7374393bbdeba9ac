namespace Install_BriviRo.Properties {
    using System;


    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Install_BriviRo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource Lookup 操作の現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Deutsch {
            get {
                object obj = ResourceManager.GetObject("Deutsch", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] English {
            get {
                object obj = ResourceManager.GetObject("English", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] français {
            get {
                object obj = ResourceManager.GetObject("français", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] EvbeRixStartupControl {
            get {
                object obj = ResourceManager.GetObject("EvbeRixStartupControl", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] EvbeRixUpdateCheck {
            get {
                object obj = ResourceManager.GetObject("EvbeRixUpdateCheck", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] italiano {
            get {
                object obj = ResourceManager.GetObject("italiano", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] BriviRo {
            get {
                object obj = ResourceManager.GetObject("BriviRo", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] ElviNo {
            get {
                object obj = ResourceManager.GetObject("ElviNo", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon BriviRoIcon {
            get {
                object obj = ResourceManager.GetObject("BriviRoIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] norsk {
            get {
                object obj = ResourceManager.GetObject("norsk", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.String に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static string Readme {
            get {
                return ResourceManager.GetString("Readme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Uninstall_BriviRo {
            get {
                object obj = ResourceManager.GetObject("Uninstall_BriviRo", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] 한국어 {
            get {
                object obj = ResourceManager.GetObject("한국어", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] に型指定された類似のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] 日本語 {
            get {
                object obj = ResourceManager.GetObject("日本語", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
