/*
 * Fixed names, the registry key and support addresses used across the program, plus the shared
 * update check. UpdateConfirmation hands the executable's path and the check address to the
 * update-check library. It then reports the result in a message box using the loaded language
 * strings. A caller can choose whether the "no update" and failure messages appear; an available
 * update always brings up a prompt.
 */
using System;

namespace BriviRo.SourceFile
{
    public class CommonData
    {
        public static readonly string m_application_folder_name = "BriviRo";
        public static readonly string m_setting_folder_name = "Setting";
        /// <summary>
        /// Base name of the shared setting file, used when no file named after the current user
        /// exists.
        /// </summary>
        public static readonly string m_setting_file_name_all_user = "All User";
        /// <summary>
        /// Setting files use this extension. ChangeExtension renames .ini files to it.
        /// </summary>
        public static readonly string m_setting_file_extension = ".xml";
        public static readonly string m_language_folder_name = "Language";
        public static readonly string m_language_file_extension = ".lang";
        public static readonly string m_readme_file_name = "Readme.txt";
        public static readonly string m_application_startup_application_file_name = "ElviNo.exe";
        public static readonly string m_application_startup_application_register_name = "BriviRo Application";
        /// <summary>
        /// Path under the local machine hive; CheckInstall only tests that it exists.
        /// </summary>
        public static readonly string m_registry_install_information = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\BriviRo";
        public static readonly string m_website_url = "https://software-site.example";
        public static readonly string m_bulletin_board_website_url = "http://bulletin-board.example/";
        public static readonly string m_update_check_url = "https://drive.google.com/uc?id=UPDATE_CHECK_FILE_ID";
        public static readonly string m_e_mail_address = "support@software-site.example";
        // 登録場所の値 (StartupAdditionModifyWindow が各登録場所に付ける値)
        public const int m_value_startup_folder_connection_user = 0;
        public const int m_value_startup_folder_all_users = 1;
        public const int m_value_registry_connection_user = 2;
        public const int m_value_registry_next_time_only_connection_user = 3;
        public const int m_value_registry_all_users = 4;
        public const int m_value_registry_next_time_only_all_users = 5;
        public const int m_value_registry_all_users_32_bit = 6;
        public const int m_value_registry_next_time_only_all_users_32_bit = 7;
        public const int m_value_ownapp_register = 100;
    }
	
	public class CommonFunction
    {
        /// <summary>
        /// With show_all_message false, the ERROR and OK results and any exception stay silent, and
        /// only an available update shows a message. parent_window is passed through as the message
        /// box owner.
        /// </summary>
        public static void UpdateConfirmation(ApplicationData application_data, bool show_all_message, System.Windows.Window parent_window)
        {
            try
            {
                switch (FreeEcho.UpdateCheck.UpdateCheck.CheckFileURL(System.IO.Path.GetFullPath(Environment.GetCommandLineArgs()[0]), CommonData.m_update_check_url))
                {
                    case FreeEcho.UpdateCheck.UPDATE_CHECK_RESULT.ERROR:
                        if (true == show_all_message)
                        {
                            MyMessageBox.Show(application_data.m_language_data.m_language_data_all_place.m_confirmation, application_data.m_language_data.m_language_data_briviro.m_updating_confirmation_failed, ElmenixMessageBoxButton.OK, parent_window);
                        }
                        break;
                    case FreeEcho.UpdateCheck.UPDATE_CHECK_RESULT.OK:
                        if (true == show_all_message)
                        {
                            MyMessageBox.Show(application_data.m_language_data.m_language_data_all_place.m_confirmation, application_data.m_language_data.m_language_data_briviro.m_it_is_the_latest_version, ElmenixMessageBoxButton.OK, parent_window);
                        }
                        break;
                    case FreeEcho.UpdateCheck.UPDATE_CHECK_RESULT.UPDATE:
                        // Only a YES answer opens the website. A failure to launch it shows an
                        // error even when show_all_message is false.
                        if (ElmenixMessageBoxResult.YES == MyMessageBox.Show(application_data.m_language_data.m_language_data_all_place.m_confirmation, application_data.m_language_data.m_language_data_briviro.m_i_have_the_latest_version_open_a_website, ElmenixMessageBoxButton.YES_NO, parent_window))
                        {
                            try
                            {
                                System.Diagnostics.Process.Start(CommonData.m_website_url);
                            }
                            catch
                            {
                                MyMessageBox.Show(application_data.m_language_data.m_language_data_all_place.m_confirmation, application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, parent_window);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                if (true == show_all_message)
                {
                    MyMessageBox.Show(application_data.m_language_data.m_language_data_all_place.m_confirmation, application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK, parent_window);
                }
            }
        }
    }
}
