/*
 * Holds the settings, language strings and language-change event that the windows share, and finds
 * where the setting and language files live. If the uninstall key exists under the local machine
 * hive, files are looked up in the per-user local application data folder first and then the
 * machine-wide one. Otherwise the setting folder must sit next to the executable. ReadSettingData
 * has to run before ReadLanguageData, because the language file name comes from the loaded
 * settings. Every method swallows its exceptions and returns null or false instead.
 */
using System;
using System.Security.Principal;
using Microsoft.Win32;

namespace BriviRo.SourceFile
{
    public class ApplicationData
    {
        /// <summary>
        /// Shared settings; m_language here picks the language file that ReadLanguageData opens.
        /// </summary>
        public SettingData m_setting_data = new SettingData();
        public LanguageData m_language_data = new LanguageData();
        /// <summary>
        /// Single event source that pages subscribe to, so one language switch can relabel every
        /// page.
        /// </summary>
        public EventChangeLanguage m_event_change_language = new EventChangeLanguage();
        /// <summary>
        /// Renames every .ini file in the setting folder to the current setting extension. The try
        /// wraps the whole loop, so if one rename fails (for example because the target name
        /// already exists), the remaining files are left unrenamed. Without a setting folder (the
        /// first start) GetFiles throws on the null path, so nothing is renamed.
        /// </summary>
        public void ChangeExtension()
        {
            try
            {
                foreach (string file_name in System.IO.Directory.GetFiles(GetSettingFolderPath(), "*.ini"))
                {
                    System.IO.File.Move(file_name, System.IO.Path.ChangeExtension(file_name, CommonData.m_setting_file_extension));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The first command-line argument is the executable path. GetFullPath resolves it against
        /// the working directory before the folder part is taken, and null is returned on any
        /// failure.
        /// </summary>
        public string GetApplicationPath()
        {
            try
            {
                return System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Environment.GetCommandLineArgs()[0]));
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Only the presence of the uninstall key counts; none of its values are read. If the key
        /// is missing or cannot be opened, the result is false, and the caller treats the program
        /// as not installed.
        /// </summary>
        public bool CheckInstall()
        {
            bool result = false;
            try
            {
                using (RegistryKey uninstall_key = Registry.LocalMachine.OpenSubKey(CommonData.m_registry_install_information))
                {
                    if (null != uninstall_key)
                    {
                        result = true;
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// The per-user folder wins when both exist. Unlike GetSettingFolderPath, there is no
        /// fallback next to the executable, so null is returned when the program is not installed
        /// or neither folder exists.
        /// </summary>
        public string GetApplicationFolderPath()
        {
            string folder_name = null;
            try
            {
                if (true == CheckInstall())
                {
                    if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CommonData.m_application_folder_name))
                    {
                        folder_name = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CommonData.m_application_folder_name;
                    }
                    else
                    {
                        if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CommonData.m_application_folder_name))
                        {
                            folder_name = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CommonData.m_application_folder_name;
                        }
                    }
                }
            }
            catch
            {
                folder_name = null;
            }
            return folder_name;
        }

        /// <summary>
        /// Example: when installed with only the machine-wide BriviRo\Setting folder present, that
        /// path is returned. When not installed, the result is &lt;exe folder&gt;\Setting, and only
        /// if that folder exists; otherwise it is null.
        /// </summary>
        public string GetSettingFolderPath()
        {
            string folder_name = null;
            try
            {
                if (true == CheckInstall())
                {
                    if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CommonData.m_application_folder_name + "\\" + CommonData.m_setting_folder_name))
                    {
                        folder_name = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CommonData.m_application_folder_name + "\\" + CommonData.m_setting_folder_name;
                    }
                    else
                    {
                        if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CommonData.m_application_folder_name + "\\" + CommonData.m_setting_folder_name))
                        {
                            folder_name = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CommonData.m_application_folder_name + "\\" + CommonData.m_setting_folder_name;
                        }
                    }
                }
                else
                {
                    if (System.IO.Directory.Exists(GetApplicationPath() + "\\" + CommonData.m_setting_folder_name))
                    {
                        folder_name = GetApplicationPath() + "\\" + CommonData.m_setting_folder_name;
                    }
                }
            }
            catch
            {
                folder_name = null;
            }
            return folder_name;
        }

        /// <summary>
        /// Returns only a file name, not a path. For a user named U, "U" plus the extension is
        /// preferred over the "All User" file, and null comes back when neither exists.
        /// </summary>
        public string GetSettingFileName()
        {
            string file_name = null;
            try
            {
                string setting_folder_path = GetSettingFolderPath();
                if (System.IO.File.Exists(setting_folder_path + "\\" + Environment.UserName + CommonData.m_setting_file_extension))
                {
                    file_name = Environment.UserName + CommonData.m_setting_file_extension;
                }
                else
                {
                    if (System.IO.File.Exists(setting_folder_path + "\\" + CommonData.m_setting_file_name_all_user + CommonData.m_setting_file_extension))
                    {
                        file_name = CommonData.m_setting_file_name_all_user + CommonData.m_setting_file_extension;
                    }
                }
            }
            catch
            {
                file_name = null;
            }
            return file_name;
        }

        /// <summary>
        /// Reports membership of the built-in Administrators role for the current token. On any
        /// exception the result is false.
        /// </summary>
        public bool GetIsAdministrator()
        {
            bool result = false;
            try
            {
                result = (new WindowsPrincipal(WindowsIdentity.GetCurrent())).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Builds &lt;exe folder&gt;\Language\&lt;m_setting_data.m_language&gt;&lt;ext&gt;, so the
        /// setting's language must already be loaded.
        /// </summary>
        public bool ReadLanguageData(READ_LANGUAGE read_language)
        {
            try
            {
                return m_language_data.ReadFile(GetApplicationPath() + "\\" + CommonData.m_language_folder_name + "\\" + m_setting_data.m_language + CommonData.m_language_file_extension, read_language);
            }
            catch
            {
            }
            return false;
        }

        public bool ReadSettingData()
        {
            try
            {
                return m_setting_data.ReadFile(GetSettingFolderPath() + "\\" + GetSettingFileName());
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// A non-null file_name replaces the resolved name, which lets a file be written under a
        /// chosen name in the setting folder.
        /// </summary>
        public bool WriteSettingData(string file_name = null)
        {
            try
            {
                return m_setting_data.WriteFile(GetSettingFolderPath() + "\\" + ((null == file_name) ? GetSettingFileName() : file_name));
            }
            catch
            {
            }
            return false;
        }
    }
}
