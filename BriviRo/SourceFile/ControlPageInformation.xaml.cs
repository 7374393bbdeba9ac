/*
 * About page for the program. After construction, Initialize must be called: it stores the shared
 * ApplicationData, fills the labels, and attaches the language-change and button handlers. Labels
 * combine localized captions with the executable's file version information, and they are rebuilt
 * whenever the shared language event fires. The buttons hand the readme, website, bulletin board
 * and mail address to the shell, and show a localized message box when that fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace BriviRo.SourceFile
{
    public partial class ControlPageInformation : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Stays null until Initialize runs, so the handlers below depend on Initialize having been
        /// called.
        /// </summary>
        private ApplicationData m_application_data;
        public ControlPageInformation()
        {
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
        /// Each call adds every handler again, so calling it twice would run each click handler
        /// twice.
        /// </summary>
        public void Initialize(ApplicationData application_data)
        {
            try
            {
                m_application_data = application_data;
                InitializeLanguage();
                m_application_data.m_event_change_language.EventDataArgsChangeLanguage += M_event_change_language_EventDataArgsChangeLanguage;
                button_version_check.Click += Button_version_check_Click;
                button_reference.Click += Button_reference_Click;
                button_website.Click += Button_website_Click;
                button_bulletin_board.Click += Button_bulletin_board_Click;
                button_e_mail.Click += Button_e_mail_Click;
            }
            catch
            {
                throw;
            }
        }
        public void InitializeLanguage()
        {
            try
            {
                // Version info comes from the running executable's file, not from the assembly
                // attributes.
                FileVersionInfo version_info = FileVersionInfo.GetVersionInfo(System.IO.Path.GetFullPath(Environment.GetCommandLineArgs()[0]));
                label_application_name.Content = m_application_data.m_language_data.m_language_data_briviro.m_software_name + " : " + version_info.ProductName;
                label_version.Content = m_application_data.m_language_data.m_language_data_briviro.m_version + " : " + version_info.ProductMajorPart + "." + version_info.ProductMinorPart;
                label_copyright.Content = version_info.LegalCopyright;
                button_version_check.Content = m_application_data.m_language_data.m_language_data_briviro.m_update_confirmation;
                button_reference.Content = m_application_data.m_language_data.m_language_data_briviro.m_instructions;
                button_website.Content = m_application_data.m_language_data.m_language_data_briviro.m_website;
                button_e_mail.Content = m_application_data.m_language_data.m_language_data_briviro.m_e_mail;
                button_bulletin_board.Content = m_application_data.m_language_data.m_language_data_briviro.m_bulletin_board;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Re-reads the captions from the language data, which is assumed to have been reloaded
        /// already.
        /// </summary>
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
        private void Button_version_check_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passes true so the user sees every outcome, including "latest version" and
                // failures.
                CommonFunction.UpdateConfirmation(m_application_data, true, Window.GetWindow(this));
            }
            catch
            {
                // Shown without an owner window, unlike the other handlers.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }
        }
        private void Button_reference_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens Readme.txt from the executable's folder with the shell's default program
                // for that file type.
                Process.Start(m_application_data.GetApplicationPath() + "\\" + CommonData.m_readme_file_name);
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_i_could_not_open_it, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }
        private void Button_website_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(CommonData.m_website_url);
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_i_could_not_open_it, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }
        private void Button_bulletin_board_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(CommonData.m_bulletin_board_website_url);
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_briviro.m_i_could_not_open_it, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }
        private void Button_e_mail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The mailto: prefix makes the shell open the default mail client with the support
                // address filled in.
                Process.Start("mailto:" + CommonData.m_e_mail_address);
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, Window.GetWindow(this));
            }
        }
    }
}
