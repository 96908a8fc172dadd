namespace WIME.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定した状態で ResGen
    // を実行し直すか、または VS プロジェクトをビルドし直してください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WIME.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resourse に対す
        ///   る現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   System.Drawing.Icon に類似した型の ローカライズされたリソースを検索します。
        /// </summary>
        public static System.Drawing.Icon IconWime {
            get {
                object obj = ResourceManager.GetObject("IconWime", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型の ローカライズされたリソースを検索します。
        /// </summary>
        public static System.Drawing.Icon IconWimeSuspend {
            get {
                object obj = ResourceManager.GetObject("IconWimeSuspend", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   自動シャッター に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_AutoShooting {
            get {
                return ResourceManager.GetString("String_AutoShooting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセルしました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_CancelMessage {
            get {
                return ResourceManager.GetString("String_CancelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   著作権表示のローカライズされた文字列を検索します。
        /// </summary>
        public static string String_Copyright {
            get {
                return ResourceManager.GetString("String_Copyright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接続できませんでした に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_FailedToConnect {
            get {
                return ResourceManager.GetString("String_FailedToConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアアップデートに失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_FailedToFwUpdate {
            get {
                return ResourceManager.GetString("String_FailedToFwUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LMIFcomm.dll のロードに失敗しました。LMIFcomm.dll がインストールされていません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_FailedToLoadDLL {
            get {
                return ResourceManager.GetString("String_FailedToLoadDLL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無効な操作です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_InvalidOperation {
            get {
                return ResourceManager.GetString("String_InvalidOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不正な引数です に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_InvalidParameters {
            get {
                return ResourceManager.GetString("String_InvalidParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IpcStatus に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_ObjUri {
            get {
                return ResourceManager.GetString("String_ObjUri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   1byteまたは、頭に0xをつけて16ビットで入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_OneByteOrHex {
            get {
                return ResourceManager.GetString("String_OneByteOrHex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パリティ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_Parity {
            get {
                return ResourceManager.GetString("String_Parity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一時停止 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_Pause {
            get {
                return ResourceManager.GetString("String_Pause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアのアップデートに成功しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_SucceedFwUpdate {
            get {
                return ResourceManager.GetString("String_SucceedFwUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   手動シャッター に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string String_TriggerShoot {
            get {
                return ResourceManager.GetString("String_TriggerShoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バージョン表示のローカライズされた文字列を検索します。
        /// </summary>
        public static string String_Version {
            get {
                return ResourceManager.GetString("String_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型の ローカライズされたリソースを検索します。
        /// </summary>
        public static System.Drawing.Icon wime_02_logo {
            get {
                object obj = ResourceManager.GetObject("wime_02_logo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
