/*
 * Tests how ApplicationData round-trips settings and finds setting files, using a real Setting
 * folder next to the test runner and, for the installed case, the registry and the per-user and
 * shared application data folders. Each test instance creates the Setting folder in its
 * constructor and deletes it with all its contents in Dispose. Because xUnit builds a new instance
 * for each test, every test begins with an empty folder. The installed-case test uses Residue to
 * record which keys and folders were missing beforehand, and removes only those at the end.
 */
using System;
using System.IO;
using System.Linq;
using BriviRo.SourceFile;
using FreeEcho.StartupControl;
using Microsoft.Win32;
using Xunit;

// 設定フォルダ、レジストリ、スタートアップフォルダを共有するので、並列に実行しない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriviRo.Tests
{
    /// <summary>
    /// 設定ファイル (SettingData) を ApplicationData を通して確かめる。
    /// インストールされていないので、設定フォルダは実行ファイル (テストランナー) の横の Setting。
    /// </summary>
    public class ApplicationDataTests : IDisposable
    {
        /// <summary>
        /// This instance is used for writing and for lookups. The round-trip test reads back
        /// through a second, fresh instance, so the values it checks cannot come from memory.
        /// </summary>
        private readonly ApplicationData m_application_data = new ApplicationData();
        private readonly string m_setting_folder;

        public ApplicationDataTests()
        {
            // This is the path used when the program is not installed: the application path, a
            // backslash, then the setting folder name.
            m_setting_folder = m_application_data.GetApplicationPath() + "\\" + CommonData.m_setting_folder_name;
            Directory.CreateDirectory(m_setting_folder);
        }

        public void Dispose()
        {
            // The recursive delete removes any setting or .ini file a test wrote, so the next test
            // finds no setting file.
            Directory.Delete(m_setting_folder, true);
        }

        private static ApplicationStartupInformation Entry(int place, string name, STARTUP_STATE state)
        {
            // FullPath is built from the name, so "second" gives C:\Tools\second.exe, which the
            // round-trip test checks later.
            return new ApplicationStartupInformation { RegisterPlace = place, RegisterName = name, RegisterState = state, FullPath = "C:\\Tools\\" + name + ".exe" };
        }

        [Fact]
        public void WrittenSettingsAreReadBackWithOnlyTheOwnEntriesInOrder()
        {
            SettingData setting_data = m_application_data.m_setting_data;
            setting_data.m_language = "English";
            setting_data.m_auto_update_check = true;
            setting_data.m_uac_execution = true;
            setting_data.m_show_progress_state = false;
            setting_data.m_wait_method = WAIT_METHOD.AGO_PROCESS_IDLE;
            setting_data.m_cpu_use_rate = 30;
            setting_data.m_startup_addition_modify_window_size_height = 520;
            ApplicationStartupInformation second = Entry(100, "second", STARTUP_STATE.VALIDITY);
            second.m_run_administrator = true;
            second.m_wait_minute = 1;
            second.m_wait_second = 30;
            second.Parameter = "-a \"b c\"";
            second.WorkingDirectory = "C:\\Tools";
            second.WindowState = WINDOW_STATE.MAXIMIZED;
            // The five entries mix places and states: place 2 with VALIDITY and with CANCEL, place
            // 100 with VALIDITY and with APPLICATION_CANCEL, and place 0 with APPLICATION_CANCEL.
            setting_data.m_application_startup_information.Add(Entry(2, "reported by the system", STARTUP_STATE.VALIDITY));
            setting_data.m_application_startup_information.Add(second);
            setting_data.m_application_startup_information.Add(Entry(100, "first", STARTUP_STATE.APPLICATION_CANCEL));
            setting_data.m_application_startup_information.Add(Entry(0, "cancelled by software", STARTUP_STATE.APPLICATION_CANCEL));
            setting_data.m_application_startup_information.Add(Entry(2, "disabled by windows", STARTUP_STATE.CANCEL));

            // The file is written under the current user's name, which the lookup prefers, so the
            // fresh instance below reads this file.
            Assert.True(m_application_data.WriteSettingData(Environment.UserName + CommonData.m_setting_file_extension));
            ApplicationData read = new ApplicationData();
            Assert.True(read.ReadSettingData());

            Assert.Equal("English", read.m_setting_data.m_language);
            Assert.True(read.m_setting_data.m_auto_update_check);
            Assert.True(read.m_setting_data.m_uac_execution);
            Assert.False(read.m_setting_data.m_show_progress_state);
            Assert.Equal(WAIT_METHOD.AGO_PROCESS_IDLE, read.m_setting_data.m_wait_method);
            Assert.Equal(30, read.m_setting_data.m_cpu_use_rate);
            Assert.Equal(520, read.m_setting_data.m_startup_addition_modify_window_size_height);
            // Only the two place 100 entries and the place 0 APPLICATION_CANCEL entry come back,
            // in the order they were added. Both place 2 entries, valid or disabled by Windows,
            // are expected to be left out of the file.
            Assert.Equal(new[] { "second", "first", "cancelled by software" }, read.m_setting_data.m_application_startup_information.Select(asi => asi.RegisterName));
            // Index 0 is "second" because the place 2 entry added before it was dropped.
            ApplicationStartupInformation read_second = read.m_setting_data.m_application_startup_information[0];
            Assert.Equal(100, read_second.RegisterPlace);
            Assert.Equal(STARTUP_STATE.VALIDITY, read_second.RegisterState);
            Assert.True(read_second.m_run_administrator);
            Assert.Equal(1, read_second.m_wait_minute);
            Assert.Equal(30, read_second.m_wait_second);
            Assert.Equal("C:\\Tools\\second.exe", read_second.FullPath);
            Assert.Equal("-a \"b c\"", read_second.Parameter);
            Assert.Equal("C:\\Tools", read_second.WorkingDirectory);
            Assert.Equal(WINDOW_STATE.MAXIMIZED, read_second.WindowState);
            Assert.Equal(STARTUP_STATE.APPLICATION_CANCEL, read.m_setting_data.m_application_startup_information[2].RegisterState);
            Assert.Equal(0, read.m_setting_data.m_application_startup_information[2].RegisterPlace);
        }

        [Fact]
        public void SettingFileNamePrefersTheUsersFileToTheSharedOne()
        {
            // With the folder empty there is no file to choose, so the name is null and reading
            // fails.
            Assert.Null(m_application_data.GetSettingFileName());
            Assert.False(m_application_data.ReadSettingData());

            // Only the shared file exists, so its name is the one chosen.
            File.WriteAllText(m_setting_folder + "\\" + CommonData.m_setting_file_name_all_user + CommonData.m_setting_file_extension, "<Setting><Language>norsk</Language></Setting>");
            Assert.Equal(CommonData.m_setting_file_name_all_user + CommonData.m_setting_file_extension, m_application_data.GetSettingFileName());
            File.WriteAllText(m_setting_folder + "\\" + Environment.UserName + CommonData.m_setting_file_extension, "<Setting><Language>italiano</Language></Setting>");
            // Once both files exist the user's file wins, and reading yields italiano rather than
            // norsk.
            Assert.Equal(Environment.UserName + CommonData.m_setting_file_extension, m_application_data.GetSettingFileName());
            Assert.True(m_application_data.ReadSettingData());
            Assert.Equal("italiano", m_application_data.m_setting_data.m_language);
        }

        [Fact]
        public void ChangeExtensionRenamesIniFiles()
        {
            // Before the call, only an .ini copy of the shared file exists.
            File.WriteAllText(m_setting_folder + "\\" + CommonData.m_setting_file_name_all_user + ".ini", "<Setting/>");

            m_application_data.ChangeExtension();

            // The .ini file is gone and the shared file is now found under the current extension,
            // so the rename kept the base name.
            Assert.False(File.Exists(m_setting_folder + "\\" + CommonData.m_setting_file_name_all_user + ".ini"));
            Assert.Equal(CommonData.m_setting_file_name_all_user + CommonData.m_setting_file_extension, m_application_data.GetSettingFileName());
        }

        [Fact]
        public void InstalledProgramUsesThePerUserFolderBeforeTheSharedOne()
        {
            string local_folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CommonData.m_application_folder_name;
            string common_folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CommonData.m_application_folder_name;
            // Before the install information key exists, the program counts as not installed.
            Assert.False(m_application_data.CheckInstall());
            using (Residue residue = new Residue())
            {
                // Each path is recorded before anything is created, so only parts that were
                // missing beforehand get removed at the end.
                residue.Key(Registry.LocalMachine, CommonData.m_registry_install_information);
                residue.Folder(local_folder);
                residue.Folder(common_folder);
                // Creating this key under HKLM is what makes CheckInstall return true.
                Registry.LocalMachine.CreateSubKey(CommonData.m_registry_install_information).Close();

                Assert.True(m_application_data.CheckInstall());
                // When installed but neither Setting folder exists, no setting folder path is
                // returned.
                Assert.Null(m_application_data.GetSettingFolderPath());
                Directory.CreateDirectory(common_folder + "\\" + CommonData.m_setting_folder_name);
                // Only the shared folder has a Setting folder, so that one is used.
                Assert.Equal(common_folder + "\\" + CommonData.m_setting_folder_name, m_application_data.GetSettingFolderPath());
                Directory.CreateDirectory(local_folder + "\\" + CommonData.m_setting_folder_name);
                // Once the per-user Setting folder exists, it takes precedence over the shared
                // one.
                Assert.Equal(local_folder + "\\" + CommonData.m_setting_folder_name, m_application_data.GetSettingFolderPath());
                // With the per-user folder present, it is also the reported application folder.
                Assert.Equal(local_folder, m_application_data.GetApplicationFolderPath());
            }
        }
    }
}
