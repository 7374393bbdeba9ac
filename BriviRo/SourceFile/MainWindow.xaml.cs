/*
 * BriviRo のメインウィンドウ。拡張子の変更、設定ファイルの作成 (初回起動)、設定の読み込み、
 * 管理者権限での起動し直し、言語の読み込みの順に行う。スタートアップの一覧をシステムから読み直してから
 * 3 つのページ (メイン、設定、情報) をタブに置いて初期化し、閉じる時に設定を書き込む。
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// アプリケーションデータ (各ページで共有)
        /// </summary>
        private ApplicationData m_application_data = new ApplicationData();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindow()
        {
            // Any exception in the start-up sequence lands in the catch at the end, which shows an
            // error box and closes the window.
            try
            {
                InitializeComponent();

                m_application_data.ChangeExtension();
                // 初回起動 (設定ファイルがない) の場合は、既定の言語で確認して設定ファイルを作成
                if (null == m_application_data.GetSettingFileName())
                {
                    // A null setting file name is treated as a first start. A fresh
                    // LanguageData_BriviRo is put in place so that the share question asked by
                    // CreateSettingFile, and the labels set by InitializeLanguage, have texts
                    // before any language file has been read.
                    m_application_data.m_language_data.m_language_data_briviro = new LanguageData_BriviRo();
                    InitializeLanguage();
                    // CreateSettingFile swallows its own failures, so start-up continues to
                    // ReadSettingData even when no file could be written.
                    CreateSettingFile();
                }
                // Settings must be read before the elevation check, because m_uac_execution comes
                // from the file.
                m_application_data.ReadSettingData();
                // 管理者権限で起動し直せたら、このウィンドウは閉じる
                if (m_application_data.m_setting_data.m_uac_execution && false == m_application_data.GetIsAdministrator() && RunAdministrator())
                {
                    // This is reached only when elevation is requested, the process is not
                    // elevated and the elevated copy started. This instance then closes and
                    // returns before any page is initialised. If RunAdministrator returns false,
                    // start-up goes on without elevation.
                    Close();
                    return;
                }
                // A language file that fails to load ends start-up. The message body comes from a
                // new LanguageData_BriviRo rather than from the texts that failed to load.
                if (false == m_application_data.ReadLanguageData(READ_LANGUAGE.BRIVIRO))
                {
                    MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, new LanguageData_BriviRo().m_initialization_failed, ElmenixMessageBoxButton.OK);
                    Close();
                    return;
                }
                // The second call replaces the default button labels and tab headers with the
                // loaded language.
                InitializeLanguage();

                // システムの項目とソフトウェアの項目を一覧にしてから、各ページを初期化
                ApplicationStartupControl.RenewalStartup(ref m_application_data.m_setting_data.m_application_startup_information);
                // RenewalStartup on the line above refreshes the startup list inside the settings
                // before this point, so each page sees the current list. All three pages share one
                // ApplicationData, so what one page changes is what the others see and what
                // MainWindow_Closed writes.
                control_page_main.Initialize(m_application_data);
                control_page_setting.Initialize(m_application_data);
                control_page_information.Initialize(m_application_data);

                // Relabels the message box buttons and the tabs each time the shared
                // change-language event is raised.
                m_application_data.m_event_change_language.EventDataArgsChangeLanguage += new EventChangeLanguage.EventHandler(M_event_change_language_EventDataArgsChangeLanguage);
                // These handlers are attached last, so after an early return or an exception above
                // there is no update check and no setting write on close.
                ContentRendered += MainWindow_ContentRendered;
                Closed += MainWindow_Closed;
            }
            catch
            {
                // The error box uses whichever language texts were in place when the failure
                // happened.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
                Close();
            }
        }

        /// <summary>
        /// 言語を初期化 (メッセージボックスのボタンとタブの見出し)
        /// </summary>
        private void InitializeLanguage()
        {
            try
            {
                // The labels are static, so they apply to every ElmenixMessageBox created
                // afterwards. Cancel comes from the all-place texts and the other three from the
                // BriviRo texts.
                ElmenixMessageBox.m_ok = m_application_data.m_language_data.m_language_data_briviro.m_ok;
                ElmenixMessageBox.m_yes = m_application_data.m_language_data.m_language_data_briviro.m_yes;
                ElmenixMessageBox.m_no = m_application_data.m_language_data.m_language_data_briviro.m_no;
                ElmenixMessageBox.m_cancel = m_application_data.m_language_data.m_language_data_all_place.m_cancel;
                tab_item_main.Header = m_application_data.m_language_data.m_language_data_briviro.m_main;
                tab_item_setting.Header = m_application_data.m_language_data.m_language_data_briviro.m_setting;
                tab_item_information.Header = m_application_data.m_language_data.m_language_data_briviro.m_information;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 設定ファイルを作成 (全てのユーザーで共有するか確認し、GetSettingFolderPath が探す場所に既定の設定を書き込む)
        /// </summary>
        private void CreateSettingFile()
        {
            try
            {
                // Any result other than YES, including closing the box without a button, means a
                // per-user file.
                bool all_users = (ElmenixMessageBoxResult.YES == MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_do_all_users_share_setting_information, ElmenixMessageBoxButton.YES_NO));
                // The default folder sits under the application path. When CheckInstall is true,
                // it is replaced by the common or the local application data folder, chosen by the
                // same answer.
                string setting_folder_path = m_application_data.GetApplicationPath() + "\\" + CommonData.m_setting_folder_name;
                if (m_application_data.CheckInstall())
                {
                    setting_folder_path = Environment.GetFolderPath(all_users ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData) + "\\" + CommonData.m_application_folder_name + "\\" + CommonData.m_setting_folder_name;
                }
                Directory.CreateDirectory(setting_folder_path);
                // Shared answer: the file name is m_setting_file_name_all_user plus the extension.
                // Otherwise the current Windows user name plus the extension is used.
                m_application_data.WriteSettingData((all_users ? CommonData.m_setting_file_name_all_user : Environment.UserName) + CommonData.m_setting_file_extension);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 管理者権限で起動し直す
        /// </summary>
        /// <returns>起動できたか</returns>
        private bool RunAdministrator()
        {
            // Stays false both when Process.Start returns false and when starting throws, for
            // example when the elevation prompt is declined.
            bool result = false;
            try
            {
                // Disposing the Process object releases only this handle to the started process.
                // The started process keeps running.
                using (Process process = new Process())
                {
                    // The first command-line element is the running program, made absolute. No
                    // other command-line arguments are passed to the new process.
                    process.StartInfo.FileName = Path.GetFullPath(Environment.GetCommandLineArgs()[0]);
                    // The "runas" verb asks the shell to start the program elevated.
                    process.StartInfo.Verb = "runas";
                    result = process.Start();
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 言語が変更されたイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="event_data_args_change_language">言語</param>
        private void M_event_change_language_EventDataArgsChangeLanguage(object sender, EventDataArgsChangeLanguage event_data_args_change_language)
        {
            try
            {
                InitializeLanguage();
            }
            catch
            {
            }
        }

        /// <summary>
        /// ウィンドウが表示された (実行した時に更新確認)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // The check runs on ContentRendered, after the window is first drawn, and passes
                // this window as the parent.
                if (m_application_data.m_setting_data.m_auto_update_check)
                {
                    CommonFunction.UpdateConfirmation(m_application_data, false, this);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ウィンドウが閉じられた (設定を書き込む)
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                // The parameterless WriteSettingData is used here, while CreateSettingFile passes
                // an explicit file name.
                m_application_data.WriteSettingData();
            }
            catch
            {
            }
        }
    }
}
