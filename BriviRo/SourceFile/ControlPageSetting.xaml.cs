/*
 * Binds the settings page to the shared ApplicationData. Initialize fills the language list from
 * the .lang files in the language folder and the CPU rate list with 1 to 100, shows the stored
 * settings, and only then subscribes to the controls' change events. From then on each handler
 * writes one control's value straight into m_setting_data, so the page keeps no copy of the
 * settings. Labels come from m_language_data through InitializeLanguage. It runs once during setup
 * and again whenever the change-language event fires, including the event this page raises after a
 * new language is read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using System.IO;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// ControlPageSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class ControlPageSetting : UserControl
    {
        /// <summary>
        /// Shared application state, null until Initialize runs, so every other method here needs
        /// Initialize to have been called first.
        /// </summary>
        private ApplicationData m_application_data = null;

        public ControlPageSetting()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Call once, after construction and before the page is used; a second call would add the
        /// language and rate items again and subscribe every handler a second time.
        /// </summary>
        public void Initialize(ApplicationData application_data)
        {
            try
            {
                ComboBoxItem combo_box_item = null;
                string[] filenames = null;
                m_application_data = application_data;

                // Each file name without its extension becomes a list entry, so a file X.lang
                // appears as X, and that text is what gets stored as the language setting.
                // Directory.GetFiles throws if the folder is missing, and the catch below passes
                // that on to the caller.
                filenames = Directory.GetFiles(m_application_data.GetApplicationPath() + @"\" + CommonData.m_language_folder_name + @"\", @"*.lang");
                foreach (string element in filenames)
                {
                    combo_box_item = new ComboBoxItem();
                    combo_box_item.Content = System.IO.Path.GetFileNameWithoutExtension(element);
                    comboBox_language.Items.Add(combo_box_item);
                }

                // Entries are the strings 1 through 100, so index i holds the value i + 1; the
                // rate handler turns the selected text back into an int.
                for (int i = 1; i <= 100; i++)
                {
                    combo_box_item = new ComboBoxItem();
                    combo_box_item.Content = i.ToString();
                    comboBox_cpu_use_rate.Items.Add(combo_box_item);
                }

                // Sets the labels and the three wait-method item texts before any selection, so
                // the item texts match the strings that ComboBox_wait_method_SelectionChanged
                // compares against.
                InitializeLanguage();

                // Selects the entry whose text equals the stored language name; if no .lang file
                // matches, nothing is selected and SelectedIndex stays -1.
                for (int i = 0; i < comboBox_language.Items.Count; i++)
                {
                    if ((string)(comboBox_language.Items[i] as ComboBoxItem).Content == m_application_data.m_setting_data.m_language)
                    {
                        comboBox_language.SelectedIndex = i;
                        break;
                    }
                }
                switch_button_execution_auto_update_check.Validity = m_application_data.m_setting_data.m_auto_update_check;
                switch_button_uac_execution.Validity = m_application_data.m_setting_data.m_uac_execution;
                switch_button_show_process_state.Validity = m_application_data.m_setting_data.m_show_progress_state;
                // Indexes 0, 1 and 2 must follow the order of the three items declared in the XAML
                // and relabelled in InitializeLanguage; only the CPU rate method leaves the rate
                // label and list enabled.
                switch (m_application_data.m_setting_data.m_wait_method)
                {
                    case WAIT_METHOD.TIME:
                        comboBox_wait_method.SelectedIndex = 0;
                        label_cpu_use_rate.IsEnabled = false;
                        comboBox_cpu_use_rate.IsEnabled = false;
                        break;

                    case WAIT_METHOD.CPU_USE_RATE:
                        comboBox_wait_method.SelectedIndex = 1;
                        break;

                    case WAIT_METHOD.AGO_PROCESS_IDLE:
                        comboBox_wait_method.SelectedIndex = 2;
                        label_cpu_use_rate.IsEnabled = false;
                        comboBox_cpu_use_rate.IsEnabled = false;
                        break;

                    // An unrecognised stored value is shown as the time method with the rate
                    // controls disabled, though m_wait_method itself is not changed here.
                    default:
                        comboBox_wait_method.SelectedIndex = 0;
                        label_cpu_use_rate.IsEnabled = false;
                        comboBox_cpu_use_rate.IsEnabled = false;
                        break;
                }

                // Parses each entry back to int to find the stored rate, e.g. a stored 30 matches
                // the item at index 29; a stored value outside 1..100 leaves the list with no
                // selection.
                foreach (ComboBoxItem element in comboBox_cpu_use_rate.Items)
                {
                    if (int.Parse(element.Content as string) == m_application_data.m_setting_data.m_cpu_use_rate)
                    {
                        comboBox_cpu_use_rate.SelectedItem = element;
                        break;
                    }
                }

                // Handlers are attached only after all the initial selections are made, so setting
                // SelectedIndex, SelectedItem and Validity above does not fire them and write
                // values back into the settings.
                m_application_data.m_event_change_language.EventDataArgsChangeLanguage += new EventChangeLanguage.EventHandler(M_event_change_language_EventDataArgsChangeLanguage);
                comboBox_language.SelectionChanged += new SelectionChangedEventHandler(ComboBox_language_SelectionChanged);
                switch_button_execution_auto_update_check.EventChangeValidity.EventDataArgsSwitchButton += new EventSwitchButton.EventHandler(SwitchButton_execution_auto_update_check_ValidityChanged);
                switch_button_uac_execution.EventChangeValidity.EventDataArgsSwitchButton += new EventSwitchButton.EventHandler(SwitchButton_uac_execution_ValidityChanged);
                switch_button_show_process_state.EventChangeValidity.EventDataArgsSwitchButton += new EventSwitchButton.EventHandler(SwitchButton_show_process_state_ValidityChanged);
                comboBox_wait_method.SelectionChanged += new SelectionChangedEventHandler(ComboBox_wait_method_SelectionChanged);
                comboBox_cpu_use_rate.SelectionChanged += new SelectionChangedEventHandler(ComboBox_cpu_use_rate_SelectionChanged);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the current language strings onto the labels and onto the three wait-method items
        /// in place; changing an item's Content neither changes the selection nor raises
        /// SelectionChanged. Because of the empty catch, a failure at any step leaves the remaining
        /// labels with their previous text.
        /// </summary>
        public void InitializeLanguage()
        {
            try
            {
                label_language.Content = m_application_data.m_language_data.m_language_data_briviro.m_language;
                label_translator.Content = m_application_data.m_language_data.m_language_data_briviro.m_translator;
                label_execution_auto_update_check.Content = m_application_data.m_language_data.m_language_data_briviro.m_confirm_update_when_executed;
                label_uac_execution.Content = m_application_data.m_language_data.m_language_data_briviro.m_execute_with_administrator_authority;
                label_show_process_state.Content = m_application_data.m_language_data.m_language_data_briviro.m_show_progress;
                label_wait_method.Content = m_application_data.m_language_data.m_language_data_briviro.m_how_to_wait;
                (comboBox_wait_method.Items[0] as ComboBoxItem).Content = m_application_data.m_language_data.m_language_data_briviro.m_time;
                (comboBox_wait_method.Items[1] as ComboBoxItem).Content = m_application_data.m_language_data.m_language_data_briviro.m_cpu_usage_is_less_than_or_equal_to_value;
                (comboBox_wait_method.Items[2] as ComboBoxItem).Content = m_application_data.m_language_data.m_language_data_briviro.m_if_the_process_executed_earlier_is_idle;
                label_cpu_use_rate.Content = m_application_data.m_language_data.m_language_data_briviro.m_cpu_utilization;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fired through m_event_change_language, which this page also raises from
        /// ComboBox_language_SelectionChanged, so the page relabels itself after its own language
        /// change.
        /// </summary>
        private void M_event_change_language_EventDataArgsChangeLanguage(object sender, EventDataArgsChangeLanguage event_data_args_change_language)
        {
            try
            {
                InitializeLanguage();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the chosen name, then asks ApplicationData to read that language's data; the
        /// change-language event is raised only when ReadLanguageData returns true, and the setting
        /// has already been changed by then either way.
        /// </summary>
        private void ComboBox_language_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Choosing the language that is already set does nothing, so no reread or event
                // happens.
                if ((string)(comboBox_language.SelectedItem as ComboBoxItem).Content != m_application_data.m_setting_data.m_language)
                {
                    m_application_data.m_setting_data.m_language = (string)(comboBox_language.SelectedItem as ComboBoxItem).Content;

                    if (m_application_data.ReadLanguageData(READ_LANGUAGE.BRIVIRO))
                    {
                        m_application_data.m_event_change_language.DoEvent();
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception, including a null SelectedItem, shows an error box with the
                // current language's confirmation title and error text, owned by the window that
                // contains this page.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// Copies the switch's new Validity into its setting; the other two switch handlers follow
        /// the same pattern.
        /// </summary>
        private void SwitchButton_execution_auto_update_check_ValidityChanged(object sender, EventDataArgsSwitchButton event_data_args_switch_button)
        {
            try
            {
                m_application_data.m_setting_data.m_auto_update_check = switch_button_execution_auto_update_check.Validity;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        private void SwitchButton_uac_execution_ValidityChanged(object sender, EventDataArgsSwitchButton event_data_args_switch_button)
        {
            try
            {
                m_application_data.m_setting_data.m_uac_execution = switch_button_uac_execution.Validity;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        private void SwitchButton_show_process_state_ValidityChanged(object sender, EventDataArgsSwitchButton event_data_args_switch_button)
        {
            try
            {
                m_application_data.m_setting_data.m_show_progress_state = switch_button_show_process_state.Validity;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// Maps the selected item's text, not its index, back to a WAIT_METHOD by comparing it with
        /// the current language strings. This works because InitializeLanguage rewrites the item
        /// texts whenever the language changes. If two of those strings were equal, the first
        /// branch would win.
        /// </summary>
        private void ComboBox_wait_method_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                string content = (string)(comboBox_wait_method.SelectedItem as ComboBoxItem).Content;

                if (content == m_application_data.m_language_data.m_language_data_briviro.m_time)
                {
                    m_application_data.m_setting_data.m_wait_method = WAIT_METHOD.TIME;
                    label_cpu_use_rate.IsEnabled = false;
                    comboBox_cpu_use_rate.IsEnabled = false;
                }
                else if (content == m_application_data.m_language_data.m_language_data_briviro.m_cpu_usage_is_less_than_or_equal_to_value)
                {
                    m_application_data.m_setting_data.m_wait_method = WAIT_METHOD.CPU_USE_RATE;
                    label_cpu_use_rate.IsEnabled = true;
                    comboBox_cpu_use_rate.IsEnabled = true;
                }
                else if (content == m_application_data.m_language_data.m_language_data_briviro.m_if_the_process_executed_earlier_is_idle)
                {
                    m_application_data.m_setting_data.m_wait_method = WAIT_METHOD.AGO_PROCESS_IDLE;
                    label_cpu_use_rate.IsEnabled = false;
                    comboBox_cpu_use_rate.IsEnabled = false;
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }

        private void ComboBox_cpu_use_rate_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // The item text is always one of 1..100, so int.Parse succeeds whenever an item is
                // selected; a null SelectedItem throws and ends in the error box.
                m_application_data.m_setting_data.m_cpu_use_rate = int.Parse((string)(comboBox_cpu_use_rate.SelectedItem as ComboBoxItem).Content);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }
    }
}
