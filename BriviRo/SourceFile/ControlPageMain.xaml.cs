/*
 * Shows the signed-in user's automatic startup entries, which are held in the shared application
 * data list, and lets the user add, edit, delete, toggle, inspect and reorder them. Initialize
 * must run first: it stores the shared data, sets tooltips and button states, and wires every
 * handler, while the list box itself is filled on Loaded. Every change goes through
 * ApplicationStartupControl on the shared list, and then RenewalStartupItem rebuilds the list box
 * from that list. Because of this, each list box index points at the same index in the settings
 * list. EnableControls and ChangeRegisterOwnApplication keep the buttons and the tool's own
 * startup entry in step with how many entries the tool runs itself.
 */
using FreeEcho.StartupControl;
using BriviRo.SourceFile;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// ControlPageMain.xaml の相互作用ロジック
    /// </summary>
    public partial class ControlPageMain : UserControl
    {
        /// <summary>
        /// アプリケーションデータを取得
        /// </summary>
        private ApplicationData m_application_data;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ControlPageMain()
        {
            // Exceptions from loading the XAML are rethrown unchanged, so a failed layout load
            // reaches whoever constructs the page.
            try
            {
                InitializeComponent();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        /// <param name="application_data">アプリケーションデータ</param>
        public void Initialize(ApplicationData application_data)
        {
            try
            {
                // The shared data is stored before anything else because InitializeLanguage,
                // EnableControls and ChangeRegisterOwnApplication all read from it. Initialize
                // therefore has to be called after construction and before the page is shown.
                m_application_data = application_data;
                // Tooltips and the detail text are set in the current language; with nothing
                // selected yet, the detail box ends up empty.
                InitializeLanguage();
                // EnableControls runs before ChangeRegisterOwnApplication so that, when the tool
                // runs no entries itself, the latter can override the visibility just set and
                // leave the enable button visible but disabled.
                EnableControls();
                // False means the tool's own startup entry may be removed here but is never added;
                // adding only happens after a new entry is created in Button_addition_Click.
                ChangeRegisterOwnApplication(false);
                // The list is filled on Loaded rather than here because RenewalStartupItem sizes
                // items from the region's ActualWidth, which WPF leaves at zero until layout has
                // run.
                Loaded += new RoutedEventHandler(ControlPageMain_Loaded);
                // A language change re-runs InitializeLanguage, so tooltips and the detail text
                // follow the new language without the list being rebuilt.
                m_application_data.m_event_change_language.EventDataArgsChangeLanguage += new EventChangeLanguage.EventHandler(M_event_change_language_EventDataArgsChangeLanguage);
                // Each menu button exposes its click through the Click event of its Click member,
                // and that event delivers MenuButtonEventDataArgs to the handlers below.
                button_addition.Click.Click += Button_addition_Click;
                button_modify.Click.Click += Button_modify_Click;
                button_delete.Click.Click += Button_delete_Click;
                button_validity_invalid.Click.Click += Button_validity_invalid_Click;
                button_show_properties.Click.Click += Button_show_properties_Click;
                button_show_folder.Click.Click += Button_show_folder_Click;
                button_move_up.Click.Click += Button_move_up_Click;
                button_move_down.Click.Click += Button_move_down_Click;
                button_do_validity_application_startup.Click.Click += Button_do_validity_application_startup_Click;
                button_do_invalid_application_startup.Click.Click += Button_do_invalid_application_startup_Click;
                // Selection changes drive button enabling, the detail text and the toggle tooltip.
                listBox_startup.SelectionChanged += ListBox_startup_SelectionChanged;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 言語を初期化
        /// </summary>
        private void InitializeLanguage()
        {
            try
            {
                // The toggle button starts with the disable text; ListBox_startup_SelectionChanged
                // swaps it to the enable text for entries that are currently off.
                button_addition.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_addition;
                button_modify.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_correction;
                button_delete.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_delete;
                button_validity_invalid.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_invalidation;
                button_show_properties.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_property_display;
                button_show_folder.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_folder_display;
                button_move_up.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_move_up;
                button_move_down.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_move_down;
                button_do_validity_application_startup.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_enable_software_startup;
                button_do_invalid_application_startup.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_software_startup_disabled;
                // Rebuilding the detail text here makes a language change show up in the selected
                // entry's description too. Any failure is swallowed, so a missing string leaves
                // the rest of the page working.
                RenewalStartupItemInformation();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 画面が表示された際に呼び出される
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void ControlPageMain_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The list is rebuilt from the shared settings list every time Loaded fires, not
                // only the first time.
                RenewalStartupItem();
            }
            catch
            {
            }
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
        /// 追加ボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">追加ボタン</param>
        private void Button_addition_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                StartupAdditionModifyWindow startup_addition_modify_window = null;
                // Passing null as the entry opens the dialog for a new entry; the dialog receives
                // the shared data by ref.
                startup_addition_modify_window = new StartupAdditionModifyWindow(ref m_application_data, null);
                try
                {
                    // A failure inside the dialog is ignored so that its
                    // m_check_addition_or_modify flag is still read below; that flag alone decides
                    // whether anything is refreshed.
                    startup_addition_modify_window.ShowDialog();
                }
                catch
                {
                }
                if (startup_addition_modify_window.m_check_addition_or_modify)
                {
                    // The settings list is passed by ref, so the call may replace it; everything
                    // after this reads it again through m_application_data.
                    ApplicationStartupControl.RenewalStartup(ref m_application_data.m_setting_data.m_application_startup_information);
                    // True lets ChangeRegisterOwnApplication add the tool's own startup entry when
                    // the new entry is the first one the tool runs itself.
                    ChangeRegisterOwnApplication(true);
                    // The list is rebuilt after the own entry may have been added, so that entry
                    // appears too; EnableControls then sets the buttons for the new list.
                    RenewalStartupItem();
                    EnableControls();
                }
            }
            catch
            {
                // Any exception in the handler ends in the one generic error message; steps
                // already completed before the failure are not undone.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// 変更ボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">変更ボタン</param>
        private void Button_modify_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                // Editing acts only on a single selection. SelectedIndex is also the index into
                // the settings list, because the list box is built in the same order.
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    int select_index = 0;
                    // The index is saved because RenewalStartupItem clears the list box, which
                    // drops the selection.
                    select_index = listBox_startup.SelectedIndex;
                    // The selected entry object is handed to the dialog for editing, where adding
                    // passes null instead.
                    StartupAdditionModifyWindow startup_addition_modify_window = new StartupAdditionModifyWindow(ref m_application_data, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex]);
                    startup_addition_modify_window.ShowDialog();
                    if (startup_addition_modify_window.m_check_addition_or_modify)
                    {
                        ApplicationStartupControl.RenewalStartup(ref m_application_data.m_setting_data.m_application_startup_information);
                        // False: an edit can lead to the tool's own startup entry being removed
                        // when no entries run through the tool any more, but it never adds that
                        // entry.
                        ChangeRegisterOwnApplication(false);
                        RenewalStartupItem();
                        // Restoring the selection raises SelectionChanged, which refreshes the
                        // buttons and the detail text for the edited entry.
                        listBox_startup.SelectedIndex = select_index;
                        EnableControls();
                    }
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// 削除ボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">削除ボタン</param>
        private void Button_delete_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                // Because of &&, the confirmation box only appears when exactly one entry is
                // selected. The prompt shows the entry's registered name on its own line above the
                // question, and only YES goes on.
                if (1 == listBox_startup.SelectedItems.Count && ElmenixMessageBoxResult.YES == MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterName + "\n" + m_application_data.m_language_data.m_language_data_briviro.m_can_i_delete_it, ElmenixMessageBoxButton.YES_NO, Window.GetWindow(this)))
                {
                    // The entry is identified by its register place and name, both read at the
                    // selected index before anything is removed.
                    string result_message = m_application_data.m_language_data.m_language_data_briviro.m_deletion_failed;
                    if (true == ApplicationStartupControl.DeleteStartup(ref m_application_data.m_setting_data.m_application_startup_information, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterPlace, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterName))
                    {
                        // The list box item is removed before the rebuild so the list box and the
                        // settings list have the same length; RenewalStartupItem then recreates
                        // every item anyway.
                        listBox_startup.Items.RemoveAt(listBox_startup.SelectedIndex);
                        // If the deleted entry was the last one the tool runs itself, this also
                        // removes the tool's own startup entry.
                        ChangeRegisterOwnApplication(false);
                        RenewalStartupItem();
                        EnableControls();
                        result_message = m_application_data.m_language_data.m_language_data_briviro.m_it_has_been_deleted;
                    }
                    // The result message (deleted, or deletion failed) follows the delete call,
                    // and focus then returns to the list.
                    MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, result_message, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                    listBox_startup.Focus();
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// 有効無効ボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">有効無効ボタン</param>
        private void Button_validity_invalid_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    // VALIDITY here is only a starting value; every branch below either sets
                    // register_state or sets cancel_flag.
                    STARTUP_STATE register_state = STARTUP_STATE.VALIDITY;
                    bool cancel_flag = false;
                    // The new state depends on the current one: an active entry is turned off, and
                    // any other state, including unknown values, is turned back on.
                    switch (m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterState)
                    {
                        case STARTUP_STATE.VALIDITY:
                            switch (m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterPlace)
                            {
                                // For these five places the user chooses how to disable the entry:
                                // YES gives CANCEL, NO gives APPLICATION_CANCEL, and Cancel or
                                // closing the box changes nothing.
                                case CommonData.m_value_startup_folder_connection_user:
                                case CommonData.m_value_startup_folder_all_users:
                                case CommonData.m_value_registry_connection_user:
                                case CommonData.m_value_registry_all_users:
                                case CommonData.m_value_registry_all_users_32_bit:
                                    switch (MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_disable_windows_standard_yes_no_cancel, ElmenixMessageBoxButton.YES_NO_CANCEL, Window.GetWindow(this)))
                                    {
                                        case ElmenixMessageBoxResult.YES:
                                            register_state = STARTUP_STATE.CANCEL;
                                            break;
                                        case ElmenixMessageBoxResult.NO:
                                            register_state = STARTUP_STATE.APPLICATION_CANCEL;
                                            break;
                                        default:
                                            cancel_flag = true;
                                            break;
                                    }
                                    break;
                                // Every other place, including m_value_ownapp_register, goes
                                // straight to APPLICATION_CANCEL without asking.
                                default:
                                    register_state = STARTUP_STATE.APPLICATION_CANCEL;
                                    break;
                            }
                            break;
                        // Example: an entry in CANCEL or APPLICATION_CANCEL becomes VALIDITY with
                        // no prompt.
                        case STARTUP_STATE.CANCEL:
                        case STARTUP_STATE.APPLICATION_CANCEL:
                        default:
                            register_state = STARTUP_STATE.VALIDITY;
                            break;
                    }
                    // cancel_flag is only set by the Cancel answer; in that case nothing is
                    // written and the list stays as it is.
                    if (false == cancel_flag)
                    {
                        int select_index = 0;
                        // The index is saved before the rebuild clears the selection, then
                        // restored so the same row stays selected.
                        select_index = listBox_startup.SelectedIndex;
                        // Place and name identify the entry, and register_state is the target
                        // state chosen above.
                        ApplicationStartupControl.ValidityInvalidStartup(ref m_application_data.m_setting_data.m_application_startup_information, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterPlace, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterName, register_state);
                        RenewalStartupItem();
                        listBox_startup.SelectedIndex = select_index;
                        EnableControls();
                    }
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// プロパティ表示ボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">プロパティ表示ボタン</param>
        private void Button_show_properties_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    // The shell's properties dialog opens for the entry's full path. IntPtr.Zero
                    // gives the dialog no owner window, and SHOP.FILEPATH marks the object as a
                    // file path.
                    DLLImport.SHObjectProperties(IntPtr.Zero, SHOP.FILEPATH, m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].FullPath, string.Empty);
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// フォルダ表示ボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">フォルダ表示ボタン</param>
        private void Button_show_folder_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    // The using block disposes only the Process object; the Explorer window it
                    // starts keeps running.
                    using (Process process = new Process())
                    {
                        process.StartInfo.FileName = @"C:\Windows\explorer.exe";
                        process.StartInfo.Verb = "open";
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        // Explorer's "/select," switch followed by the path opens the containing
                        // folder with that item highlighted.
                        process.StartInfo.Arguments = "/select," + m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].FullPath;
                        process.Start();
                    }
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// 上へボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">上へボタン</param>
        private void Button_move_up_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    // The index is saved because the rebuild below clears the selection.
                    int select_index = listBox_startup.SelectedIndex;
                    // Reverse over two elements starting one row above the selection swaps the
                    // selected entry with the one above it. Example: with row 3 selected,
                    // Reverse(2, 2) swaps rows 2 and 3 and the selection moves to row 2.
                    // EnableControls keeps this button off at row 0.
                    m_application_data.m_setting_data.m_application_startup_information.Reverse(listBox_startup.SelectedIndex - 1, 2);
                    RenewalStartupItem();
                    EnableControls();
                    RenewalStartupItemInformation();
                    // Selecting the new position raises SelectionChanged, which updates the
                    // buttons and the detail text for the moved entry.
                    listBox_startup.SelectedIndex = select_index - 1;
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// ダウンボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">ダウンボタン</param>
        private void Button_move_down_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    int select_index = listBox_startup.SelectedIndex;
                    // Reverse over the selected row and the next one swaps them. Example: with row
                    // 1 selected, Reverse(1, 2) swaps rows 1 and 2 and the selection moves to row
                    // 2. EnableControls keeps this button off for the last row.
                    m_application_data.m_setting_data.m_application_startup_information.Reverse(listBox_startup.SelectedIndex, 2);
                    RenewalStartupItem();
                    EnableControls();
                    RenewalStartupItemInformation();
                    listBox_startup.SelectedIndex = select_index + 1;
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// ソフトウェア自身の自動起動を有効にするボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">ソフトウェア自身の自動起動を有効にするボタン</param>
        private void Button_do_validity_application_startup_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                // Builds an entry for the tool's own startup file, registered under
                // CommonData.m_application_startup_application_register_name.
                ApplicationStartupInformation register_application = new ApplicationStartupInformation();
                bool is_administrator_setting = false;
                // The path is the application folder joined to the startup file name with a
                // backslash. CheckExecuteApplicationStartupRegister compares entries against this
                // exact string.
                register_application.FullPath = m_application_data.GetApplicationPath() + @"\" + CommonData.m_application_startup_application_file_name;
                register_application.RegisterName = CommonData.m_application_startup_application_register_name;
                // A setting file name containing m_setting_file_name_all_user selects
                // m_value_startup_folder_all_users, which this code only writes when running as
                // administrator. Otherwise the entry goes to
                // m_value_startup_folder_connection_user, which needs no rights.
                if (true == m_application_data.GetSettingFileName().Contains(CommonData.m_setting_file_name_all_user))
                {
                    register_application.RegisterPlace = CommonData.m_value_startup_folder_all_users;
                    if (true == m_application_data.GetIsAdministrator())
                    {
                        is_administrator_setting = true;
                    }
                }
                else
                {
                    register_application.RegisterPlace = CommonData.m_value_startup_folder_connection_user;
                    is_administrator_setting = true;
                }
                if (true == is_administrator_setting)
                {
                    // The list and buttons are refreshed only when registration reports success;
                    // EnableControls then shows the disable button in place of this one.
                    if (true == ApplicationStartupControl.RegisterStartup(ref m_application_data.m_setting_data.m_application_startup_information, register_application))
                    {
                        EnableControls();
                        RenewalStartupItem();
                        button_do_validity_application_startup.Focus();
                    }
                }
                else
                {
                    // Without the needed rights nothing is registered, and the user is told to run
                    // the tool as administrator.
                    MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_you_need_to_run_this_software_as_an_administrator, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// ソフトウェア自身の自動起動を無効にするボタンをクリックすると行われる処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="menu_button_event_data_args">ソフトウェア自身の自動起動を無効にするボタン</param>
        private void Button_do_invalid_application_startup_Click(object sender, MenuButtonEventDataArgs menu_button_event_data_args)
        {
            try
            {
                STARTUP_REGISTER_PLACE register_place;
                bool is_administrator_setting = false;
                // The same place rule applies as when enabling: the all-users place needs
                // administrator rights, and the connected-user place does not.
                if (true == m_application_data.GetSettingFileName().Contains(CommonData.m_setting_file_name_all_user))
                {
                    register_place = STARTUP_REGISTER_PLACE.STARTUP_FOLDER_ALL_USERS;
                    if (true == m_application_data.GetIsAdministrator())
                    {
                        is_administrator_setting = true;
                    }
                }
                else
                {
                    register_place = STARTUP_REGISTER_PLACE.STARTUP_FOLDER_CONNECTION_USER;
                    is_administrator_setting = true;
                }
                if (true == is_administrator_setting)
                {
                    // The enum is cast to the int place value that DeleteStartup takes, and the
                    // entry to remove is named by the fixed register name.
                    if (true == ApplicationStartupControl.DeleteStartup(ref m_application_data.m_setting_data.m_application_startup_information, (int)register_place, CommonData.m_application_startup_application_register_name))
                    {
                        // After a reported removal, EnableControls shows the enable button again
                        // and the list is rebuilt.
                        EnableControls();
                        RenewalStartupItem();
                        button_do_invalid_application_startup.Focus();
                    }
                }
                else
                {
                    MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_you_need_to_run_this_software_as_an_administrator, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// リストボックスで選択アイテムが変更されたイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void ListBox_startup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The buttons are updated first, then the detail text, then the toggle tooltip,
                // all for the new selection; with nothing selected, only the first two run.
                EnableControls();
                RenewalStartupItemInformation();
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    // Active or unknown states show the disable tooltip, while CANCEL and
                    // APPLICATION_CANCEL show the enable tooltip. This matches what
                    // Button_validity_invalid_Click will do for that entry.
                    switch (m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterState)
                    {
                        case STARTUP_STATE.VALIDITY:
                        default:
                            button_validity_invalid.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_invalidation;
                            break;
                        case STARTUP_STATE.CANCEL:
                        case STARTUP_STATE.APPLICATION_CANCEL:
                            button_validity_invalid.ToolTip = m_application_data.m_language_data.m_language_data_briviro.m_activation;
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// コントロールの有効無効設定
        /// </summary>
        private void EnableControls()
        {
            try
            {
                int ownapp_max_execute_startup_count = 0;
                // With no selection every per-entry button is disabled; the own-startup buttons
                // and the move button visibility below are still updated.
                if (0 == listBox_startup.SelectedItems.Count)
                {
                    button_modify.IsEnabled = false;
                    button_delete.IsEnabled = false;
                    button_validity_invalid.IsEnabled = false;
                    button_show_properties.IsEnabled = false;
                    button_show_folder.IsEnabled = false;
                    button_move_up.IsEnabled = false;
                    button_move_down.IsEnabled = false;
                }
                else
                {
                    // Administrators may edit, delete and toggle any entry.
                    if (true == m_application_data.GetIsAdministrator())
                    {
                        button_modify.IsEnabled = true;
                        button_delete.IsEnabled = true;
                        button_validity_invalid.IsEnabled = true;
                    }
                    else
                    {
                        // Without administrator rights, only the four places listed here allow
                        // editing, deleting and toggling; every other place turns those three
                        // buttons off.
                        switch (m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterPlace)
                        {
                            case CommonData.m_value_startup_folder_connection_user:
                            case CommonData.m_value_registry_connection_user:
                            case CommonData.m_value_registry_next_time_only_connection_user:
                            case CommonData.m_value_ownapp_register:
                                button_modify.IsEnabled = true;
                                button_delete.IsEnabled = true;
                                button_validity_invalid.IsEnabled = true;
                                break;
                            default:
                                button_modify.IsEnabled = false;
                                button_delete.IsEnabled = false;
                                button_validity_invalid.IsEnabled = false;
                                break;
                        }
                    }
                    // Viewing properties or the folder needs no rights, so these two buttons
                    // follow the selection alone.
                    button_show_properties.IsEnabled = true;
                    button_show_folder.IsEnabled = true;
                    // A row can move up only when both it and the row above are entries the tool
                    // runs itself. Example: for [startup folder entry, own, own] with row 1
                    // selected, up stays off because row 0 is not the tool's own, while down is
                    // on.
                    if (0 < listBox_startup.SelectedIndex)
                    {
                        if (CommonData.m_value_ownapp_register == m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex - 1].RegisterPlace && CommonData.m_value_ownapp_register == m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterPlace)
                        {
                            button_move_up.IsEnabled = true;
                        }
                        else
                        {
                            button_move_up.IsEnabled = false;
                        }
                    }
                    else
                    {
                        button_move_up.IsEnabled = false;
                    }
                    // The last row can never move down; any other row can move down only if the
                    // row below is also one of the tool's own entries.
                    if (listBox_startup.SelectedIndex < listBox_startup.Items.Count - 1)
                    {
                        if (CommonData.m_value_ownapp_register == m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex].RegisterPlace && CommonData.m_value_ownapp_register == m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex + 1].RegisterPlace)
                        {
                            button_move_down.IsEnabled = true;
                        }
                        else
                        {
                            button_move_down.IsEnabled = false;
                        }
                    }
                    else
                    {
                        button_move_down.IsEnabled = false;
                    }
                }
                // Whether the tool's startup entry exists decides which of the two own-startup
                // buttons is visible. Hidden keeps each button's space in the panel.
                if (true == CheckExecuteApplicationStartupRegister())
                {
                    button_do_validity_application_startup.Visibility = Visibility.Hidden;
                    button_do_invalid_application_startup.Visibility = Visibility.Visible;
                }
                else
                {
                    button_do_validity_application_startup.Visibility = Visibility.Visible;
                    button_do_invalid_application_startup.Visibility = Visibility.Hidden;
                }
                // Counts the entries the tool runs itself. The move buttons show only when there
                // are at least two, since a single entry has nothing to swap with, and Collapsed
                // removes them from the layout.
                ownapp_max_execute_startup_count = 0;
                foreach (ApplicationStartupInformation application_startup_information in m_application_data.m_setting_data.m_application_startup_information)
                {
                    if (CommonData.m_value_ownapp_register == application_startup_information.RegisterPlace)
                    {
                        ownapp_max_execute_startup_count++;
                    }
                }
                if (1 < ownapp_max_execute_startup_count)
                {
                    button_move_up.Visibility = Visibility.Visible;
                    button_move_down.Visibility = Visibility.Visible;
                }
                else
                {
                    button_move_up.Visibility = Visibility.Collapsed;
                    button_move_down.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// スタートアップアイテムを更新
        /// </summary>
        private void RenewalStartupItem()
        {
            try
            {
                // A throwaway item supplies the font, flow direction and brush used to measure
                // names, so the measured widths match the items added later.
                ImageListBoxItem image_list_box_item = new ImageListBoxItem();
                // 100 is the minimum item width, kept when every name measures narrower.
                int max_startup_name_width = 100;
                foreach (ApplicationStartupInformation application_startup_information in m_application_data.m_setting_data.m_application_startup_information)
                {
                    // Each registered name is measured at the current DPI, and the widest one sets
                    // max_startup_name_width; widths are truncated to int before comparing.
                    FormattedText formatted_text = new FormattedText(application_startup_information.RegisterName, CultureInfo.CurrentCulture, image_list_box_item.FlowDirection, new Typeface(image_list_box_item.FontFamily, image_list_box_item.FontStyle, image_list_box_item.FontWeight, image_list_box_item.FontStretch, image_list_box_item.FontFamily), image_list_box_item.FontSize, image_list_box_item.BorderBrush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    if (max_startup_name_width < (int)formatted_text.Width)
                    {
                        max_startup_name_width = (int)formatted_text.Width;
                    }
                }
                // Example: a widest name of 180 with a region ActualWidth of 300 gives 296,
                // filling the region. If the region is only 150 wide, or not laid out yet (0), the
                // items get 180 + 40 = 220.
                if (max_startup_name_width < grid_menu_selected_item_main_item_region.ActualWidth)
                {
                    max_startup_name_width = (int)grid_menu_selected_item_main_item_region.ActualWidth - 4;
                }
                else
                {
                    max_startup_name_width += 40;
                }
                // Clearing drops the selection, which is why callers save and restore
                // SelectedIndex around this call.
                listBox_startup.Items.Clear();
                foreach (ApplicationStartupInformation application_startup_information in m_application_data.m_setting_data.m_application_startup_information)
                {
                    // One item is added per settings entry, in the same order, which keeps list
                    // box indexes equal to settings indexes.
                    image_list_box_item = new ImageListBoxItem();
                    // Any failure while getting the icon leaves the item without an image, but the
                    // item is still added.
                    try
                    {
                        DLLImport.SHFILEINFO sfi = new DLLImport.SHFILEINFO();
                        // The shell fills sfi.hIcon with the file's icon. That icon becomes a
                        // System.Drawing bitmap, then an HBITMAP, then a WPF BitmapSource, which
                        // holds its own copy, so the icon, the bitmap and the HBITMAP are released.
                        DLLImport.SHGetFileInfo(application_startup_information.FullPath, 0, out sfi, (uint)Marshal.SizeOf(typeof(DLLImport.SHFILEINFO)), DLLImport.SHGFI.SHGFI_ICON);
                        System.Drawing.Bitmap bitmap = System.Drawing.Icon.FromHandle(sfi.hIcon).ToBitmap();
                        IntPtr hbmp = bitmap.GetHbitmap();
                        image_list_box_item.Image = Imaging.CreateBitmapSourceFromHBitmap(hbmp, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        DLLImport.DeleteObject(hbmp);
                        bitmap.Dispose();
                        DLLImport.DestroyIcon(sfi.hIcon);
                    }
                    catch
                    {
                    }
                    // Content is a one-element array holding the registered name.
                    image_list_box_item.Content = new object[] { application_startup_information.RegisterName };
                    // Both disabled states mark the item Invalid; VALIDITY and unknown states
                    // leave it unmarked.
                    switch (application_startup_information.RegisterState)
                    {
                        case STARTUP_STATE.VALIDITY:
                            break;
                        case STARTUP_STATE.CANCEL:
                        case STARTUP_STATE.APPLICATION_CANCEL:
                            image_list_box_item.Invalid = true;
                            break;
                    }
                    // Every item gets the same width so the rows line up, and the height is fixed
                    // at 40.
                    image_list_box_item.Width = max_startup_name_width;
                    image_list_box_item.Height = 40;
                    listBox_startup.Items.Add(image_list_box_item);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// スタートアップアイテムの詳細情報を更新
        /// </summary>
        private void RenewalStartupItemInformation()
        {
            try
            {
                // The text is reset first, so an empty or multiple selection leaves the box blank.
                textBox_selected_startup_information.Text = "";
                if (1 == listBox_startup.SelectedItems.Count)
                {
                    // Lines are appended in a fixed order: state, name, place, path, parameters,
                    // then place-specific lines. An unknown state or place leaves its label with
                    // no value after it.
                    ApplicationStartupInformation application_startup_information = m_application_data.m_setting_data.m_application_startup_information[listBox_startup.SelectedIndex];
                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registration_status + " : ";
                    switch (application_startup_information.RegisterState)
                    {
                        case STARTUP_STATE.VALIDITY:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_validity;
                            break;
                        case STARTUP_STATE.CANCEL:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_disable_windows_standard;
                            break;
                        case STARTUP_STATE.APPLICATION_CANCEL:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_invalid_software;
                            break;
                    }
                    textBox_selected_startup_information.Text += "\n";
                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registered_name + " : " + application_startup_information.RegisterName + "\n";
                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registration_place + " : ";
                    switch (application_startup_information.RegisterPlace)
                    {
                        case CommonData.m_value_startup_folder_connection_user:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_logged_on_user;
                            break;
                        case CommonData.m_value_startup_folder_all_users:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_startup_folder_all_users;
                            break;
                        case CommonData.m_value_registry_connection_user:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registry_logged_on_user;
                            break;
                        case CommonData.m_value_registry_next_time_only_connection_user:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_logged_on_user;
                            break;
                        case CommonData.m_value_registry_all_users:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users;
                            break;
                        case CommonData.m_value_registry_next_time_only_all_users:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users;
                            break;
                        case CommonData.m_value_registry_all_users_32_bit:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registry_all_users_32_bit;
                            break;
                        case CommonData.m_value_registry_next_time_only_all_users_32_bit:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_registry_next_time_only_all_users_32_bit;
                            break;
                        case CommonData.m_value_ownapp_register:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_run_by_software;
                            break;
                    }
                    textBox_selected_startup_information.Text += "\n";
                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_file_name_or_folder_name + " : " + application_startup_information.FullPath + "\n";
                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_parameters + " : " + application_startup_information.Parameter + "\n";
                    // Working directory and window size are shown only for
                    // m_value_startup_folder_connection_user, m_value_startup_folder_all_users and
                    // m_value_ownapp_register.
                    switch (application_startup_information.RegisterPlace)
                    {
                        case CommonData.m_value_startup_folder_connection_user:
                        case CommonData.m_value_startup_folder_all_users:
                        case CommonData.m_value_ownapp_register:
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_working_directory + " : " + application_startup_information.WorkingDirectory + "\n";
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_size_when_executed + " : ";
                            switch (application_startup_information.WindowState)
                            {
                                case WINDOW_STATE.NORMAL:
                                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_normal_window;
                                    break;
                                case WINDOW_STATE.MINIMIZED:
                                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_minimize;
                                    break;
                                case WINDOW_STATE.MAXIMIZED:
                                    textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_maximize;
                                    break;
                            }
                            textBox_selected_startup_information.Text += "\n";
                            break;
                    }
                    // The administrator flag and the wait time appear only for entries the tool
                    // runs itself.
                    switch (application_startup_information.RegisterPlace)
                    {
                        case CommonData.m_value_ownapp_register:
                            if (false == application_startup_information.m_run_administrator)
                            {
                                textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_execute_with_administrator_authority + " : " + m_application_data.m_language_data.m_language_data_briviro.m_no + "\n";
                            }
                            else
                            {
                                textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_execute_with_administrator_authority + " : " + m_application_data.m_language_data.m_language_data_briviro.m_yes + "\n";
                            }
                            // The wait is written as minutes, then seconds, each followed by its
                            // localized unit word. Example: 1 and 30 give "1", the minute word,
                            // "30", then the seconds word, with no trailing line break.
                            textBox_selected_startup_information.Text += m_application_data.m_language_data.m_language_data_briviro.m_latency + " : " + application_startup_information.m_wait_minute + m_application_data.m_language_data.m_language_data_briviro.m_minute + application_startup_information.m_wait_second + m_application_data.m_language_data.m_language_data_briviro.m_seconds;
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ソフトウェア自身の自動起動設定を変更
        /// </summary>
        /// <param name="confirmation_register">登録を確認するか</param>
        private void ChangeRegisterOwnApplication(bool confirmation_register)
        {
            try
            {
                // One pass counts the entries the tool runs itself and checks whether any entry's
                // file name contains the tool's startup file name.
                int ownapp_max_execute_startup_count = 0;
                bool exists_ownapp = false;
                foreach (ApplicationStartupInformation application_startup_information in m_application_data.m_setting_data.m_application_startup_information)
                {
                    if (CommonData.m_value_ownapp_register == application_startup_information.RegisterPlace)
                    {
                        ownapp_max_execute_startup_count++;
                    }
                    // Path.GetFileName takes the last part of the path, and Contains also matches
                    // longer names that include the startup file name.
                    if (true == System.IO.Path.GetFileName(application_startup_information.FullPath).Contains(CommonData.m_application_startup_application_file_name))
                    {
                        exists_ownapp = true;
                    }
                }
                // With no entries left for the tool to run, its own startup entry is deleted if
                // present. The all-users copy is deleted only when running as administrator, and
                // the connected-user copy always.
                if (0 == ownapp_max_execute_startup_count)
                {
                    if (true == exists_ownapp)
                    {
                        if (true == m_application_data.GetSettingFileName().Contains(CommonData.m_setting_file_name_all_user))
                        {
                            if (true == m_application_data.GetIsAdministrator())
                            {
                                ApplicationStartupControl.DeleteStartup(ref m_application_data.m_setting_data.m_application_startup_information, CommonData.m_value_startup_folder_all_users, CommonData.m_application_startup_application_register_name);
                            }
                        }
                        else
                        {
                            ApplicationStartupControl.DeleteStartup(ref m_application_data.m_setting_data.m_application_startup_information, CommonData.m_value_startup_folder_connection_user, CommonData.m_application_startup_application_register_name);
                        }
                    }
                    // The enable button is then shown but disabled. Only this method sets
                    // IsEnabled on it; EnableControls changes only its visibility.
                    button_do_validity_application_startup.Visibility = Visibility.Visible;
                    button_do_validity_application_startup.IsEnabled = false;
                    button_do_invalid_application_startup.Visibility = Visibility.Hidden;
                }
                else
                {
                    // With false, a non-zero count leaves both registration and button states
                    // untouched.
                    if (true == confirmation_register)
                    {
                        // The tool's entry is added only when the first entry the tool runs
                        // appears (count exactly 1) and no startup entry for it exists yet.
                        // Example: adding a second own entry makes the count 2, so nothing is
                        // registered.
                        if (false == exists_ownapp && 1 == ownapp_max_execute_startup_count)
                        {
                            ApplicationStartupInformation register_application = new ApplicationStartupInformation();
                            bool is_administrator_setting = false;
                            register_application.FullPath = m_application_data.GetApplicationPath() + @"\" + CommonData.m_application_startup_application_file_name;
                            register_application.RegisterName = CommonData.m_application_startup_application_register_name;
                            // The same place rule applies: the all-users place needs administrator
                            // rights, the connected-user place does not, and without the rights
                            // nothing is registered.
                            if (true == m_application_data.GetSettingFileName().Contains(CommonData.m_setting_file_name_all_user))
                            {
                                register_application.RegisterPlace = CommonData.m_value_startup_folder_all_users;
                                if (true == m_application_data.GetIsAdministrator())
                                {
                                    is_administrator_setting = true;
                                }
                            }
                            else
                            {
                                register_application.RegisterPlace = CommonData.m_value_startup_folder_connection_user;
                                is_administrator_setting = true;
                            }
                            if (true == is_administrator_setting)
                            {
                                ApplicationStartupControl.RegisterStartup(ref m_application_data.m_setting_data.m_application_startup_information, register_application);
                            }
                        }
                        // The buttons then offer the disable option and the enable button is
                        // re-enabled, whether or not registration happened above.
                        button_do_validity_application_startup.Visibility = Visibility.Hidden;
                        button_do_validity_application_startup.IsEnabled = true;
                        button_do_invalid_application_startup.Visibility = Visibility.Visible;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ソフトウェア自身の自動起動登録がされているか確認
        /// </summary>
        /// <returns>確認結果</returns>
        private bool CheckExecuteApplicationStartupRegister()
        {
            // Starts false, so an empty list or an exception returns false.
            bool execute_application_startup_register_flag = false;
            try
            {
                foreach (ApplicationStartupInformation application_startup_information in m_application_data.m_setting_data.m_application_startup_information)
                {
                    // A match requires the full path to equal the application folder plus the
                    // startup file name exactly, which is stricter than the file-name containment
                    // test in ChangeRegisterOwnApplication. The first match ends the loop.
                    if (application_startup_information.FullPath == m_application_data.GetApplicationPath() + @"\" + CommonData.m_application_startup_application_file_name)
                    {
                        execute_application_startup_register_flag = true;
                        break;
                    }
                }
            }
            catch
            {
            }
            return execute_application_startup_register_flag;
        }
    }
}
