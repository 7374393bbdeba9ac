/*
 * Builds a modal dialog that adds a new startup entry or edits an existing one, depending on
 * whether the constructor receives a selected ApplicationStartupInformation (null means add mode).
 * The constructor localises every label, fills the registration-place list according to
 * administrator rights and process bitness, preloads the fields in edit mode, and only then wires
 * the event handlers. EnableControls reads the form through GetControlsValue, then enables or
 * disables fields for the chosen place and enables the confirm button only when a path is present.
 * On confirm, GetControlsValue builds a fresh entry and CheckValue rejects any place-and-name
 * duplicate. ApplicationStartupControl then writes the entry into the settings list held by the
 * shared ApplicationData, and m_check_addition_or_modify tells the caller that the list changed.
 * The window height is read from the same settings at construction and written back on close.
 */
using FreeEcho.StartupControl;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// StartupAdditionModifyWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class StartupAdditionModifyWindow : Window
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタの既定の動作を上書き
        /// </summary>
        public StartupAdditionModifyWindow()
        {
            try
            {
                // Closes right away, so a working dialog only comes from the constructor that
                // takes application data.
                this.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="application_data"></param>
        /// <param name="selected_application_startup_information"></param>
        public StartupAdditionModifyWindow(ref ApplicationData application_data, ApplicationStartupInformation selected_application_startup_information = null)
        {
            try
            {
                // Must run first, because every named control used below is created here and is
                // null before this call.
                InitializeComponent();

                int index = 0;
                ComboBoxItem cbi = null;
                // Only the reference is stored, so the settings list reached through it is the one
                // the confirm handler later changes, and the caller sees those changes through the
                // same object.
                m_application_data = application_data;
                // Setting the owner lets the CenterOwner startup location from the XAML centre the
                // dialog over the main window.
                Owner = System.Windows.Application.Current.MainWindow;
                // The stored height is applied here and written back by the Closed handler, so the
                // height persists between openings while the width stays at the XAML value.
                this.Height = m_application_data.m_setting_data.m_startup_addition_modify_window_size_height;
                m_selected_application_startup_information = selected_application_startup_information;

                {
                    // A null selected entry means add mode. The same null test is repeated in the
                    // setup below, in the confirm handler and in CheckValue, so the field has to
                    // keep its constructor value.
                    if (null == m_selected_application_startup_information)
                    {
                        // 追加モード
                        this.Title = m_application_data.m_language_data.m_language_data_briviro.m_addition;
                        button_addition_modify.Content = m_application_data.m_language_data.m_language_data_briviro.m_addition;
                    }
                    else
                    {
                        // 修正モード
                        this.Title = m_application_data.m_language_data.m_language_data_briviro.m_correction;
                        button_addition_modify.Content = m_application_data.m_language_data.m_language_data_briviro.m_correction;
                    }

                    this.label_register_place.Content = m_application_data.m_language_data.m_language_data_briviro.m_registration_place;
                    this.label_file_name_or_folder_name.Content = m_application_data.m_language_data.m_language_data_briviro.m_file_name_or_folder_name;
                    this.button_select_file.Content = m_application_data.m_language_data.m_language_data_briviro.m_file_selection;
                    this.button_select_file.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_file_selection;
                    this.button_select_folder.Content = m_application_data.m_language_data.m_language_data_briviro.m_select_folder;
                    this.button_select_folder.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_select_folder;
                    this.label_register_name.Content = m_application_data.m_language_data.m_language_data_briviro.m_registered_name;
                    this.label_working_directory.Content = m_application_data.m_language_data.m_language_data_briviro.m_working_directory;
                    this.label_parameter.Content = m_application_data.m_language_data.m_language_data_briviro.m_parameters;
                    // The three execution-size items defined in the XAML get their text by index:
                    // 0 is normal, 1 is minimized, 2 is maximized. The edit-mode WindowState
                    // switch relies on this index order, while GetControlsValue maps back by text.
                    this.label_execution_time_size.Content = m_application_data.m_language_data.m_language_data_briviro.m_size_when_executed;
                    ((ComboBoxItem)this.comboBox_execution_time_size.Items[0]).Content = m_application_data.m_language_data.m_language_data_briviro.m_normal_window;
                    ((ComboBoxItem)this.comboBox_execution_time_size.Items[1]).Content = m_application_data.m_language_data.m_language_data_briviro.m_minimize;
                    ((ComboBoxItem)this.comboBox_execution_time_size.Items[2]).Content = m_application_data.m_language_data.m_language_data_briviro.m_maximize;
                    this.label_run_administrator.Content = m_application_data.m_language_data.m_language_data_briviro.m_execute_with_administrator_authority;
                    this.label_wait_time.Content = m_application_data.m_language_data.m_language_data_briviro.m_latency;
                    this.label_minute.Content = m_application_data.m_language_data.m_language_data_briviro.m_minute;
                    this.label_second.Content = m_application_data.m_language_data.m_language_data_briviro.m_seconds;
                    this.button_cancel.Content = m_application_data.m_language_data.m_language_data_all_place.m_cancel;

                    // 登録先と、コンボボックスの設定
                    if (m_application_data.GetIsAdministrator())
                    {
                        // Items carry no numeric code, because GetControlsValue recovers the code
                        // by comparing the displayed text with the language strings. The list
                        // order can therefore differ from the code order; here the all-users
                        // registry entry (code 4) comes before the next-time-only logged-on entry
                        // (code 3).
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_logged_on_user;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_all_users;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_logged_on_user;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_logged_on_user;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users;
                        this.comboBox_register_place.Items.Add(cbi);
                        // The 32-bit registry places (codes 6 and 7) are offered only in a 64-bit
                        // process. An administrator therefore gets 9 items in a 64-bit process and
                        // 7 in a 32-bit one, with "run by software" always last.
                        if (Environment.Is64BitProcess == true)
                        {
                            cbi = new ComboBoxItem();
                            cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users_32_bit;
                            this.comboBox_register_place.Items.Add(cbi);
                            cbi = new ComboBoxItem();
                            cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users_32_bit;
                            this.comboBox_register_place.Items.Add(cbi);
                        }
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_run_by_software;
                        this.comboBox_register_place.Items.Add(cbi);
                    }
                    else
                    {
                        // Without administrator rights, only the per-user places and launch by the
                        // tool are offered: four items with codes 0, 2, 3 and 100.
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_logged_on_user;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_logged_on_user;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_logged_on_user;
                        this.comboBox_register_place.Items.Add(cbi);
                        cbi = new ComboBoxItem();
                        cbi.Content = m_application_data.m_language_data.m_language_data_briviro.m_run_by_software;
                        this.comboBox_register_place.Items.Add(cbi);
                    }

                    // The minute and second pickers hold the strings "0" to "59", so the longest
                    // delay is 59 minutes 59 seconds. GetControlsValue parses the selected string
                    // back to an int, and edit mode selects an item by the stored value's
                    // ToString.
                    for (index = 0; index < 60; index++)
                    {
                        comboBox_minute.Items.Add(index.ToString());
                    }

                    for (index = 0; index < 60; index++)
                    {
                        comboBox_second.Items.Add(index.ToString());
                    }

                    // The defaults are the first place (startup folder for the logged-on user,
                    // code 0), a normal window and a delay of zero.
                    if (null == m_selected_application_startup_information)
                    {
                        // 追加モード
                        comboBox_register_place.SelectedIndex = 0;
                        comboBox_execution_time_size.SelectedIndex = 0;
                        comboBox_minute.SelectedIndex = 0;
                        comboBox_second.SelectedIndex = 0;
                    }
                    else
                    {
                        // 修正モード
                        string combo_box_item_content = null;
                        // The stored numeric code is turned into its display text so that the
                        // matching list item can be found. An unknown code falls back to the text
                        // for the logged-on user's startup folder.
                        switch (m_selected_application_startup_information.RegisterPlace)
                        {
                            case CommonData.m_value_startup_folder_connection_user:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_logged_on_user;
                                break;
                            case CommonData.m_value_startup_folder_all_users:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_all_users;
                                break;
                            case CommonData.m_value_registry_connection_user:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_registry_logged_on_user;
                                break;
                            case CommonData.m_value_registry_next_time_only_connection_user:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_logged_on_user;
                                break;
                            case CommonData.m_value_registry_all_users:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users;
                                break;
                            case CommonData.m_value_registry_next_time_only_all_users:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users;
                                break;
                            case CommonData.m_value_registry_all_users_32_bit:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users_32_bit;
                                break;
                            case CommonData.m_value_registry_next_time_only_all_users_32_bit:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users_32_bit;
                                break;
                            case CommonData.m_value_ownapp_register:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_run_by_software;
                                break;
                            default:
                                combo_box_item_content = m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_logged_on_user;
                                break;
                        }
                        // An item is matched by text. When the list lacks that item (code 1 for a
                        // non-administrator, or 6 or 7 in a 32-bit process), nothing is selected,
                        // and GetControlsValue returns null until the user picks a place.
                        foreach (ComboBoxItem comboBoxItem in comboBox_register_place.Items)
                        {
                            if ((string)comboBoxItem.Content == combo_box_item_content)
                            {
                                comboBox_register_place.SelectedItem = comboBoxItem;
                            }
                        }

                        // No TextChanged handler is attached yet, so filling these boxes does not
                        // run EnableControls.
                        textBox_file_or_folder_name.Text = m_selected_application_startup_information.FullPath;
                        textBox_register_name.Text = m_selected_application_startup_information.RegisterName;
                        textBox_working_directory.Text = m_selected_application_startup_information.WorkingDirectory;
                        textBox_parameter.Text = m_selected_application_startup_information.Parameter;
                        // Each window state maps to the index order of the execution-size items
                        // labelled above.
                        switch (m_selected_application_startup_information.WindowState)
                        {
                            case WINDOW_STATE.NORMAL:
                                comboBox_execution_time_size.SelectedIndex = 0;
                                break;
                            case WINDOW_STATE.MINIMIZED:
                                comboBox_execution_time_size.SelectedIndex = 1;
                                break;
                            case WINDOW_STATE.MAXIMIZED:
                                comboBox_execution_time_size.SelectedIndex = 2;
                                break;
                        }
                        // The administrator switch shows the stored flag even when EnableControls
                        // later disables its panel.
                        switch_button_run_administrator.Validity = m_selected_application_startup_information.m_run_administrator;
                        // This works only because the items are strings: for example, a stored 5
                        // becomes "5" and matches the sixth item.
                        comboBox_minute.SelectedItem = m_selected_application_startup_information.m_wait_minute.ToString();
                        comboBox_second.SelectedItem = m_selected_application_startup_information.m_wait_second.ToString();
                    }
                }

                {
                    // Called once after everything is filled, and handlers are attached only
                    // afterwards, so filling the form does not run EnableControls repeatedly on a
                    // half-built form.
                    EnableControls();
                    comboBox_register_place.Focus();

                    this.Closed += StartupAdditionModifyWindow_Closed;
                    this.comboBox_register_place.SelectionChanged += ComboBox_register_place_SelectionChanged;
                    this.textBox_file_or_folder_name.TextChanged += TextBox_file_or_folder_name_TextChanged;
                    this.button_select_file.Click += Button_select_file_Click;
                    this.button_select_folder.Click += Button_select_folder_Click;
                    this.button_addition_modify.Click += Button_addition_modify_Click;
                    this.button_cancel.Click += Button_cancel_Click;
                }
            }
            catch
            {
                ;
            }
        }
        #endregion
        #region イベント

        /// <summary>
        /// ウィンドウが閉じられた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartupAdditionModifyWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                // Runs on every close, including cancel. The cast truncates the height, so 452.7
                // is stored as 452.
                m_application_data.m_setting_data.m_startup_addition_modify_window_size_height = (int)this.Height;
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// 登録先コンボボックスの選択が変更された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_register_place_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Each place uses a different set of fields, so a change of place recomputes which
                // controls are enabled.
                EnableControls();
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// ファイル名またはフォルダ名が変更された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_file_or_folder_name_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The path decides two things: whether the confirm button is enabled, and, for
                // code 100, whether the administrator switch applies, since that depends on the
                // file extension.
                EnableControls();
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// ファイル選択ボタンが押下された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_select_file_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Windows Forms dialog is disposed by the using block. Only one file can be
                // picked, and accepting it sets the text box, which raises TextChanged and runs
                // EnableControls. Cancelling leaves the text as it was.
                using (var ofd = new OpenFileDialog())
                {
                    ofd.Title = m_application_data.m_language_data.m_language_data_briviro.m_file_selection;
                    ofd.Filter = ".exe|*.exe*|All Files(*.*)|*.*";
                    ofd.Multiselect = false;
                    if (System.Windows.Forms.DialogResult.OK == ofd.ShowDialog())
                    {
                        textBox_file_or_folder_name.Text = ofd.FileName;
                    }
                }
            }
            catch
            {
                // Any exception while showing or reading the dialog is reported with the generic
                // error message, and the form is left unchanged.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK,Window.GetWindow(this));
            }
        }

        /// <summary>
        /// フォルダ選択ボタンが押下された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_select_folder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                {
                    // A folder goes into the same text box as a file. Because a folder path has no
                    // ".exe" extension, choosing one disables the administrator switch for code
                    // 100.
                    if (System.Windows.Forms.DialogResult.OK == fbd.ShowDialog())
                    {
                        textBox_file_or_folder_name.Text = fbd.SelectedPath;
                    }
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// 追加または修正ボタンが押下された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_addition_modify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the whole form into a new object. A null result means a control could not
                // be read (for example, no place is selected), and the click then does nothing.
                ApplicationStartupInformation asi = null;
                asi = GetControlsValue();
                // CheckValue shows its own duplicate message, so a false result simply leaves the
                // dialog open for correction.
                if (null != asi && true == CheckValue(asi))
                {
                    if (null == m_selected_application_startup_information)
                    {
                        // 追加モード
                        bool is_done = ApplicationStartupControl.RegisterStartup(ref m_application_data.m_setting_data.m_application_startup_information, asi);
                        // ソフトウェアの設定に登録を行ったのでソフトウェアの設定を有効にしておく
                        ApplicationStartupControl.ValidityInvalidStartup(ref m_application_data.m_setting_data.m_application_startup_information, asi.RegisterPlace, asi.RegisterName, STARTUP_STATE.VALIDITY);
                        // The entry has been registered and set to VALIDITY; the confirmation, or the
                        // error when the registration failed, appears before the dialog closes below.
                        MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, (true == is_done) ? m_application_data.m_language_data.m_language_data_briviro.m_added : m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                    }
                    else
                    {
                        // 修正モード
                        if (STARTUP_STATE.NOT_PRESENT != m_selected_application_startup_information.RegisterState)
                        {
                            // In edit mode the order matters. If the original entry exists, it is
                            // first set to VALIDITY under its old place and name. ModifyStartup
                            // then replaces it with asi, and the final call targets asi's place
                            // and name, because the edit may have changed both.
                            ApplicationStartupControl.ValidityInvalidStartup(ref m_application_data.m_setting_data.m_application_startup_information, m_selected_application_startup_information.RegisterPlace, m_selected_application_startup_information.RegisterName, STARTUP_STATE.VALIDITY);
                        }
                        // This receives the original object, the same instance that CheckValue
                        // skipped by reference.
                        bool is_done = ApplicationStartupControl.ModifyStartup(ref m_application_data.m_setting_data.m_application_startup_information, m_selected_application_startup_information, asi);
                        // ソフトウェアの設定に登録を行ったのでソフトウェアの設定を有効にしておく
                        ApplicationStartupControl.ValidityInvalidStartup(ref m_application_data.m_setting_data.m_application_startup_information, asi.RegisterPlace, asi.RegisterName, STARTUP_STATE.VALIDITY);
                        // Shown only after all three calls return without throwing; a failed
                        // ModifyStartup shows the error instead.
                        MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, (true == is_done) ? m_application_data.m_language_data.m_language_data_briviro.m_fixed : m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                    }
                    // Set only on this success path, just before closing. Cancel, a rejected
                    // duplicate or an exception leave it false, so after the dialog returns the
                    // owner can tell whether the startup list was changed.
                    m_check_addition_or_modify = true;
                    Close();
                }
            }
            catch
            {
                // If any registration call throws, the generic error is shown and the dialog stays
                // open.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// キャンセルボタンが押下された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes without touching the startup list. The Closed handler still saves the
                // height, and because the XAML marks this button IsCancel, Esc takes the same
                // path.
                Close();
            }
            catch
            {
                ;
            }
        }

        #endregion
        #region メソッド

        /// <summary>
        /// コントロールの有効/無効を設定する
        /// </summary>
        private void EnableControls()
        {
            try
            {
                // The current form state decides what is enabled. If GetControlsValue returns
                // null, reading RegisterPlace throws, the exception is caught below, and every
                // control keeps its previous state.
                ApplicationStartupInformation cv = GetControlsValue();

                // Codes 0 and 1 (startup folder) use the working folder and window size. Codes 2
                // to 7 (registry) use only the path, name and parameters. Code 100 uses every
                // field, with the administrator switch further limited by the extension.
                switch (cv.RegisterPlace)
                {
                    case CommonData.m_value_startup_folder_connection_user:     // スタートアップに登録 ログオンしているユーザーだけ
                    case CommonData.m_value_startup_folder_all_users:     // スタートアップに登録 すべてのユーザー
                        label_working_directory.IsEnabled = true;
                        textBox_working_directory.IsEnabled = true;
                        label_execution_time_size.IsEnabled = true;
                        comboBox_execution_time_size.IsEnabled = true;
                        stack_panel_run_administrator.IsEnabled = false;
                        label_wait_time.IsEnabled = false;
                        stack_panel_wait_time.IsEnabled = false;
                        break;
                    case CommonData.m_value_registry_connection_user:     // レジストリに登録 ログオンしているユーザーのみ起動
                    case CommonData.m_value_registry_next_time_only_connection_user:     // レジストリに登録 ログオンしているユーザーのみ次回起動時のみ起動
                    case CommonData.m_value_registry_all_users:     // レジストリに登録 すべてのユーザー起動
                    case CommonData.m_value_registry_next_time_only_all_users:     // レジストリに登録 すべてのユーザー次回起動時のみ起動
                    case CommonData.m_value_registry_all_users_32_bit:     // レジストリに登録 32ビット アプリケーションが Wow6432Node の下にインストールされたすべてのユーザー起動
                    case CommonData.m_value_registry_next_time_only_all_users_32_bit:     // レジストリに登録 32ビット アプリケーションが Wow6432Node の下にインストールされたすべてのユーザー次回起動時のみ起動
                        label_working_directory.IsEnabled = false;
                        textBox_working_directory.IsEnabled = false;
                        label_execution_time_size.IsEnabled = false;
                        comboBox_execution_time_size.IsEnabled = false;
                        stack_panel_run_administrator.IsEnabled = false;
                        label_wait_time.IsEnabled = false;
                        stack_panel_wait_time.IsEnabled = false;
                        break;
                    case CommonData.m_value_ownapp_register:   // ソフトウェアが実行時に起動
                        label_working_directory.IsEnabled = true;
                        textBox_working_directory.IsEnabled = true;
                        label_execution_time_size.IsEnabled = true;
                        comboBox_execution_time_size.IsEnabled = true;
                        // The comparison is exact and case-sensitive. "C:\Tools\app.exe" gives
                        // ".exe" and enables the switch, while "APP.EXE" gives ".EXE" and disables
                        // it, as does a folder path, which has no extension.
                        if (".exe" == Path.GetExtension(this.textBox_file_or_folder_name.Text)) { stack_panel_run_administrator.IsEnabled = true; }
                        else { stack_panel_run_administrator.IsEnabled = false; }
                        label_wait_time.IsEnabled = true;
                        stack_panel_wait_time.IsEnabled = true;
                        break;
                    default:
                        break;
                }

                // The only requirement is a non-empty path: a single space passes, and the file or
                // folder is not checked for existence.
                if (string.IsNullOrEmpty(cv.FullPath) == true)
                {
                    button_addition_modify.IsEnabled = false;
                }
                else
                {
                    button_addition_modify.IsEnabled = true;
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// コントロールの値を取得する
        /// </summary>
        /// <returns></returns>
        private ApplicationStartupInformation GetControlsValue()
        {
            // Any failure ends in a null return rather than an exception, so every caller tests
            // for null.
            ApplicationStartupInformation asi = null;
            try
            {
                string combo_box_item_content = null;

                asi = new ApplicationStartupInformation();

                // When nothing is selected, SelectedItem is null, reading Content throws, and the
                // method returns null.
                combo_box_item_content = (string)((ComboBoxItem)comboBox_register_place.SelectedItem).Content;
                // The code is recovered from the display text. If no branch matches, RegisterPlace
                // is not assigned here.
                if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_logged_on_user)
                {
                    asi.RegisterPlace = CommonData.m_value_startup_folder_connection_user;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_all_users)
                {
                    asi.RegisterPlace = CommonData.m_value_startup_folder_all_users;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_registry_logged_on_user)
                {
                    asi.RegisterPlace = CommonData.m_value_registry_connection_user;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users)
                {
                    asi.RegisterPlace = CommonData.m_value_registry_all_users;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_logged_on_user)
                {
                    asi.RegisterPlace = CommonData.m_value_registry_next_time_only_connection_user;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users)
                {
                    asi.RegisterPlace = CommonData.m_value_registry_next_time_only_all_users;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users_32_bit)
                {
                    asi.RegisterPlace = CommonData.m_value_registry_all_users_32_bit;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users_32_bit)
                {
                    asi.RegisterPlace = CommonData.m_value_registry_next_time_only_all_users_32_bit;
                }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_run_by_software)
                {
                    asi.RegisterPlace = CommonData.m_value_ownapp_register;
                }

                asi.FullPath = textBox_file_or_folder_name.Text;

                // A blank name falls back to the file name without its extension. For example,
                // "C:\Tools\app.exe" gives "app", "C:\Data" gives "Data", and "C:\Data\" gives an
                // empty string.
                asi.RegisterName = textBox_register_name.Text;
                if (string.IsNullOrEmpty(asi.RegisterName))
                {
                    asi.RegisterName = Path.GetFileNameWithoutExtension(this.textBox_file_or_folder_name.Text);
                }

                asi.WorkingDirectory = textBox_working_directory.Text;

                asi.Parameter = textBox_parameter.Text;

                // The window state is read back by text, so it does not depend on the item index.
                combo_box_item_content = (string)((ComboBoxItem)comboBox_execution_time_size.SelectedItem).Content;
                if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_normal_window) { asi.WindowState = WINDOW_STATE.NORMAL; }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_minimize) { asi.WindowState = WINDOW_STATE.MINIMIZED; }
                else if (combo_box_item_content == m_application_data.m_language_data.m_language_data_briviro.m_maximize) { asi.WindowState = WINDOW_STATE.MAXIMIZED; }

                // Copies the switch state even when the administrator panel is disabled.
                if (false == switch_button_run_administrator.Validity) { asi.m_run_administrator = false; }
                else { asi.m_run_administrator = true; }

                // Parses the selected string, so "12" gives 12. A missing selection makes the
                // parse throw, and the method returns null.
                asi.m_wait_minute = int.Parse((string)comboBox_minute.SelectedItem);
                asi.m_wait_second = int.Parse((string)comboBox_second.SelectedItem);
            }
            catch
            {
                asi = null;
            }
            return asi;
        }

        /// <summary>
        /// 値をチェックする
        /// </summary>
        /// <param name="asi"></param>
        /// <returns></returns>
        private bool CheckValue(ApplicationStartupInformation asi)
        {
            // The result starts true and turns false only on a duplicate or an exception.
            bool check = true;
            try
            {
                // In add mode, every stored entry is a candidate duplicate.
                if ((null == m_selected_application_startup_information))
                {
                    // 追加モード
                    foreach (ApplicationStartupInformation asi_foreach in m_application_data.m_setting_data.m_application_startup_information)
                    {
                        // A duplicate needs both the same place code and an ordinally equal name.
                        // With a stored entry (2, "app"), adding (0, "app") or (2, "App") passes,
                        // but (2, "app") is rejected. A blank name falls back to the file name, so
                        // an empty name with the path "C:\x\app.exe" collides too.
                        if (asi_foreach.RegisterPlace == asi.RegisterPlace && asi_foreach.RegisterName == asi.RegisterName)
                        {
                            MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_there_are_duplicate_items, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                            check = false;
                            break;
                        }
                    }
                }
                else
                {
                    // 修正モード
                    foreach (ApplicationStartupInformation asi_foreach in m_application_data.m_setting_data.m_application_startup_information)
                    {
                        // The entry being edited is skipped by reference, so saving it with its
                        // place and name unchanged is not a self-duplicate. Any other entry with
                        // the same place and name still causes a rejection.
                        if ((m_selected_application_startup_information != asi_foreach) && (asi_foreach.RegisterPlace == asi.RegisterPlace && asi_foreach.RegisterName == asi.RegisterName))
                        {
                            MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_there_are_duplicate_items, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                            check = false;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // An exception counts as a failed check, and no message is shown for it.
                check = false;
            }
            return check;
        }
        #endregion
        #region 変数

        /// <summary>
        /// アプリケーションデータ
        /// </summary>
        private ApplicationData m_application_data;

        /// <summary>
        /// 追加ボタンを押して閉じたたか、修正ボタンを押して閉じたかを判別する値
        /// </summary>
        public bool m_check_addition_or_modify = false;
        /// <summary>
        /// Null in add mode, otherwise the entry being edited. It is set once in the constructor
        /// and read by setup, the confirm handler and CheckValue.
        /// </summary>
        public ApplicationStartupInformation m_selected_application_startup_information;
        #endregion
    }
}
