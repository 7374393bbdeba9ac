namespace BriviRo.SourceFile
{
    /// <summary>
    /// 多言語データクラス
    /// </summary>
    public class LanguageData_BriviRo
    {
        // 個別のアプリで良く使いそうなもの。
        /// <summary>初期化に失敗しました。</summary>
        public string m_initialization_failed = "初期化に失敗しました。";
        /// <summary>全てのユーザーで設定情報を共有しますか？</summary>
        public string m_do_all_users_share_setting_information = "全てのユーザーで設定情報を共有しますか？";
        /// <summary>メイン</summary>
        public string m_main = "メイン";
        /// <summary>設定</summary>
        public string m_setting = "設定";
        /// <summary>情報</summary>
        public string m_information = "情報";
        /// <summary>ソフトウェア名</summary>
        public string m_software_name = "ソフトウェア名";
        /// <summary>バージョン</summary>
        public string m_version = "バージョン";
        /// <summary>説明書</summary>
        public string m_instructions = "説明書";
        /// <summary>ウェブサイト</summary>
        public string m_website = "ウェブサイト";
        /// <summary>メール</summary>
        public string m_e_mail = "メール";
        /// <summary>掲示板</summary>
        public string m_bulletin_board = "掲示板";
        /// <summary>更新確認</summary>
        public string m_update_confirmation = "更新確認";
        /// <summary>開けませんでした。</summary>
        public string m_i_could_not_open_it = "開けませんでした。";
        /// <summary>更新確認に失敗しました。</summary>
        public string m_updating_confirmation_failed = "更新確認に失敗しました。";
        /// <summary>最新バージョンです。</summary>
        public string m_it_is_the_latest_version = "最新バージョンです。";
        /// <summary>最新バージョンがあります。ウェブサイトを開きますか？</summary>
        public string m_i_have_the_latest_version_open_a_website = "最新バージョンがあります。ウェブサイトを開きますか？";
        /// <summary>言語</summary>
        public string m_language = "言語";
        /// <summary>翻訳者：</summary>
        public string m_translator = "翻訳者：";
        /// <summary>実行した時に更新確認</summary>
        public string m_confirm_update_when_executed = "実行した時に更新確認";
        /// <summary>管理者権限で実行</summary>
        public string m_execute_with_administrator_authority = "管理者権限で実行";
        /// <summary>進行状況を表示</summary>
        public string m_show_progress = "進行状況を表示";
        /// <summary>待つ方法</summary>
        public string m_how_to_wait = "待つ方法";
        /// <summary>時間</summary>
        public string m_time = "時間";
        /// <summary>CPU使用率が値以下</summary>
        public string m_cpu_usage_is_less_than_or_equal_to_value = "CPU使用率が値以下";
        /// <summary>先に実行したプロセスがアイドル状態</summary>
        public string m_if_the_process_executed_earlier_is_idle = "先に実行したプロセスがアイドル状態";
        /// <summary>CPU使用率</summary>
        public string m_cpu_utilization = "CPU使用率";

        // 項目の追加と修正 (StartupAdditionModifyWindow) などのＵＩテキスト。
        /// <summary>適用</summary>
        public string m_application = "適用";
        /// <summary>追加</summary>
        public string m_addition = "追加";
        /// <summary>修正</summary>
        public string m_correction = "修正";
        /// <summary>登録場所</summary>
        public string m_registration_place = "登録場所";
        /// <summary>スタートアップフォルダ (ログオンユーザー)</summary>
        public string m_startup_folder_logged_on_user = "スタートアップフォルダ (ログオンユーザー)";
        /// <summary>スタートアップフォルダ (全ユーザー)</summary>
        public string m_startup_folder_all_users = "スタートアップフォルダ (全ユーザー)";
        /// <summary>レジストリ (ログオンユーザー)</summary>
        public string m_registry_logged_on_user = "レジストリ (ログオンユーザー)";
        /// <summary>レジストリ (次回のみ,ログオンユーザー)</summary>
        public string m_registry_next_time_only_logged_on_user = "レジストリ (次回のみ,ログオンユーザー)";
        /// <summary>レジストリ (全ユーザー)</summary>
        public string m_registry_all_users = "レジストリ (全ユーザー)";
        /// <summary>レジストリ (次回のみ,全ユーザー)</summary>
        public string m_registry_next_time_only_all_users = "レジストリ (次回のみ,全ユーザー)";
        /// <summary>レジストリ (全ユーザー,32ビット)</summary>
        public string m_registry_all_users_32_bit = "レジストリ (全ユーザー,32ビット)";
        /// <summary>レジストリ (次回のみ,全ユーザー,32ビット)</summary>
        public string m_registry_next_time_only_all_users_32_bit = "レジストリ (次回のみ,全ユーザー,32ビット)";
        /// <summary>ソフトウェアで実行</summary>
        public string m_run_by_software = "ソフトウェアで実行";
        /// <summary>ファイル名又はフォルダ名</summary>
        public string m_file_name_or_folder_name = "ファイル名又はフォルダ名";
        /// <summary>ファイル選択</summary>
        public string m_file_selection = "ファイル選択";
        /// <summary>フォルダ選択</summary>
        public string m_select_folder = "フォルダ選択";
        /// <summary>登録名</summary>
        public string m_registered_name = "登録名";
        /// <summary>作業ディレクトリ</summary>
        public string m_working_directory = "作業ディレクトリ";
        /// <summary>パラメータ</summary>
        public string m_parameters= "パラメータ";
        /// <summary>実行した時の大きさ</summary>
        public string m_size_when_executed = "実行した時の大きさ";
        /// <summary>通常のウィンドウ</summary>
        public string m_normal_window = "通常のウィンドウ";
        /// <summary>最大化</summary>
        public string m_maximize = "最大化";
        /// <summary>最小化</summary>
        public string m_minimize = "最小化";
        /// <summary>待ち時間</summary>
        public string m_latency = "待ち時間";
        /// <summary>分</summary>
        public string m_minute = "分";
        /// <summary>秒</summary>
        public string m_seconds = "秒";
        /// <summary>重複項目があります。</summary>
        public string m_there_are_duplicate_items = "重複項目があります。";
        /// <summary>追加しました。</summary>
        public string m_added = "追加しました。";
        /// <summary>追加に失敗しました。</summary>
        public string m_add_failed = "追加に失敗しました。";
        /// <summary>修正しました。</summary>
        public string m_fixed = "修正しました。";
        /// <summary>修正に失敗しました。</summary>
        public string m_fixing_failed = "修正に失敗しました。";
        /// <summary>登録名を入力してください。</summary>
        public string m_please_enter_the_registered_name = "登録名を入力してください。";
        /// <summary>削除</summary>
        public string m_delete = "削除";
        /// <summary>プロパティ表示</summary>
        public string m_property_display = "プロパティ表示";
        /// <summary>フォルダ表示</summary>
        public string m_folder_display = "フォルダ表示";
        /// <summary>ソフトウェアスタートアップ有効化</summary>
        public string m_enable_software_startup = "ソフトウェアスタートアップ有効化";
        /// <summary>ソフトウェアスタートアップ無効化</summary>
        public string m_software_startup_disabled = "ソフトウェアスタートアップ無効化";

        // スタートアップ項目の一覧 (ControlPageMain) のＵＩテキスト。
        /// <summary>
        /// このソフトウェアを管理者として実行しておく必要があります。
        /// </summary>
        public string m_you_need_to_run_this_software_as_an_administrator = "このソフトウェアを管理者として実行しておく必要があります。";
        /// <summary>上に移動</summary>
        public string m_move_up = "上に移動";
        /// <summary>下に移動</summary>
        public string m_move_down = "下に移動";
        /// <summary>有効化</summary>
        public string m_activation = "有効化";
        /// <summary>無効化</summary>
        public string m_invalidation = "無効化";
        /// <summary>スタートアップ項目</summary>
        public string m_startup_items = "スタートアップ項目";
        /// <summary>登録状態</summary>
        public string m_registration_status = "登録状態";
        /// <summary>有効</summary>
        public string m_validity = "有効";
        /// <summary>Windows標準の無効</summary>
        public string m_disable_windows_standard = "Windows標準の無効";
        /// <summary>ソフトウェアの無効</summary>
        public string m_invalid_software = "ソフトウェアの無効";		// ソフトウェア側でスタートアップを無効にしているものについて。
        /// <summary>Windows標準の無効化：はい、ソフトウェアの無効化：いいえ、無効化しない：キャンセル</summary>
        public string m_disable_windows_standard_yes_no_cancel = "Windows標準の無効化：はい、ソフトウェアの無効化：いいえ、無効化しない：キャンセル";
        /// <summary>OK</summary>
        public string m_ok = "OK";
        /// <summary>はい</summary>
        public string m_yes = "はい";
        /// <summary>いいえ</summary>
        public string m_no = "いいえ";
        /// <summary>削除していいですか？</summary>
        public string m_can_i_delete_it = "削除していいですか？";
        /// <summary>削除しました。</summary>
        public string m_it_has_been_deleted = "削除しました。";
        /// <summary>削除に失敗しました。</summary>
        public string m_deletion_failed = "削除に失敗しました。";
    }
}
