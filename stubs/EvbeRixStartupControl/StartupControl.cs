/*
 * スタブ：作者の EvbeRixStartupControl.dll (FreeEcho.StartupControl) の代わりとなる小さな実装です。
 * 呼び出し側 (ApplicationStartupControl など) が使うメンバーだけを持ち、実際に読み書きします。
 * 登録場所 0 と 1 はスタートアップフォルダに置く、このスタブ独自の形式のショートカットファイル
 * (リンク先、パラメータ、作業フォルダ、ウィンドウ状態を 1 行ずつ) です。2 から 7 はレジストリの
 * Run / RunOnce の値 (登録名 = "パス" パラメータ) です。Windows 標準の無効化は、Windows と同じく
 * ...\Explorer\StartupApproved (Run、Run32、StartupFolder) の値で表します。
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace FreeEcho.StartupControl
{
    /// <summary>
    /// 登録場所
    /// </summary>
    public enum STARTUP_REGISTER_PLACE
    {
        /// <summary>スタートアップフォルダ (ログオンユーザー)</summary>
        STARTUP_FOLDER_CONNECTION_USER = 0,
        /// <summary>スタートアップフォルダ (全ユーザー)</summary>
        STARTUP_FOLDER_ALL_USERS = 1,
        /// <summary>HKCU の Run</summary>
        REGISTRY_CONNECTION_USER = 2,
        /// <summary>HKCU の RunOnce</summary>
        REGISTRY_NEXT_TIME_ONLY_CONNECTION_USER = 3,
        /// <summary>HKLM の Run</summary>
        REGISTRY_ALL_USERS = 4,
        /// <summary>HKLM の RunOnce</summary>
        REGISTRY_NEXT_TIME_ONLY_ALL_USERS = 5,
        /// <summary>HKLM の WOW6432Node の Run</summary>
        REGISTRY_ALL_USERS_32_BIT = 6,
        /// <summary>HKLM の WOW6432Node の RunOnce</summary>
        REGISTRY_NEXT_TIME_ONLY_ALL_USERS_32_BIT = 7,
    }

    /// <summary>
    /// 実行した時のウィンドウの大きさ
    /// </summary>
    public enum WINDOW_STATE
    {
        NORMAL,
        MINIMIZED,
        MAXIMIZED,
    }

    /// <summary>
    /// スタートアップ項目の情報
    /// </summary>
    public class StartupInformation
    {
        public string FullPath { get; set; }
        public string LinkFileFullPath { get; set; }
        public string Parameter { get; set; }
        public string RawRegisterValue { get; set; }
        public string RegisterName { get; set; }
        public STARTUP_REGISTER_PLACE RegisterPlace { get; set; }
        /// <summary>Windows 標準で無効化されていなければ true</summary>
        public bool RegisterState { get; set; }
        public WINDOW_STATE WindowState { get; set; }
        public string WorkingDirectory { get; set; }
    }

    public class StartupControl
    {
        /// <summary>CurrentVersion のキー</summary>
        private const string m_current_version_key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion";
        /// <summary>StartupApproved のキー</summary>
        private const string m_startup_approved_key = m_current_version_key + "\\Explorer\\StartupApproved\\";
        /// <summary>ショートカットファイルの拡張子</summary>
        private const string m_link_file_extension = ".lnk";

        /// <summary>
        /// 登録する
        /// </summary>
        public static bool RegisterStartup(STARTUP_REGISTER_PLACE register_place, string register_name, string full_path, string parameter, WINDOW_STATE window_state, string working_directory)
        {
            bool result = false;
            try
            {
                string startup_folder = GetStartupFolder(register_place);
                if (null != startup_folder)
                {
                    Directory.CreateDirectory(startup_folder);
                    // The file gets the .lnk extension but holds four plain text lines, not the
                    // binary shell link format that Windows expects of a real shortcut, so
                    // Explorer cannot open it as a shortcut and nothing is started from it at
                    // logon; only this stub's own GetRegisterStartup reads it back.
                    File.WriteAllLines(startup_folder + "\\" + register_name + m_link_file_extension, new string[] { full_path, parameter, working_directory, window_state.ToString() });
                }
                else
                {
                    using (RegistryKey run_key = GetHive(register_place).CreateSubKey(GetRunKeyName(register_place)))
                    {
                        run_key.SetValue(register_name, "\"" + full_path + "\"" + (string.IsNullOrEmpty(parameter) ? "" : " " + parameter));
                    }
                }
                result = true;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 削除する (StartupApproved の値も削除)
        /// </summary>
        public static bool DeleteStartup(STARTUP_REGISTER_PLACE register_place, string register_name)
        {
            bool result = false;
            try
            {
                string startup_folder = GetStartupFolder(register_place);
                if (null != startup_folder)
                {
                    string link_file_path = startup_folder + "\\" + register_name + m_link_file_extension;
                    if (File.Exists(link_file_path))
                    {
                        File.Delete(link_file_path);
                        result = true;
                    }
                }
                else
                {
                    using (RegistryKey run_key = GetHive(register_place).OpenSubKey(GetRunKeyName(register_place), true))
                    {
                        if (null != run_key && null != run_key.GetValue(register_name))
                        {
                            run_key.DeleteValue(register_name);
                            result = true;
                        }
                    }
                }
                if (null != GetApprovedKeyName(register_place))
                {
                    using (RegistryKey approved_key = GetHive(register_place).OpenSubKey(GetApprovedKeyName(register_place), true))
                    {
                        if (null != approved_key)
                        {
                            approved_key.DeleteValue(GetApprovedValueName(register_place, register_name), false);
                        }
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Windows 標準の有効化
        /// </summary>
        public static bool ValidateStartup(STARTUP_REGISTER_PLACE register_place, string register_name)
        {
            return SetApproved(register_place, register_name, false);
        }

        /// <summary>
        /// Windows 標準の無効化
        /// </summary>
        public static bool CancelStartup(STARTUP_REGISTER_PLACE register_place, string register_name)
        {
            return SetApproved(register_place, register_name, true);
        }

        /// <summary>
        /// 8 つの登録場所の全ての項目を取得
        /// </summary>
        public static List<StartupInformation> GetRegisterStartup()
        {
            List<StartupInformation> startup_information = new List<StartupInformation>();
            try
            {
                for (STARTUP_REGISTER_PLACE register_place = STARTUP_REGISTER_PLACE.STARTUP_FOLDER_CONNECTION_USER; register_place <= STARTUP_REGISTER_PLACE.REGISTRY_NEXT_TIME_ONLY_ALL_USERS_32_BIT; register_place++)
                {
                    // 読めない場所があっても他の場所は読む
                    try
                    {
                        string startup_folder = GetStartupFolder(register_place);
                        if (null != startup_folder)
                        {
                            if (Directory.Exists(startup_folder))
                            {
                                foreach (string link_file_path in Directory.GetFiles(startup_folder, "*" + m_link_file_extension))
                                {
                                    // このスタブの形式でないファイルは読まない
                                    try
                                    {
                                        string[] lines = File.ReadAllLines(link_file_path);
                                        StartupInformation si = new StartupInformation();
                                        si.RegisterName = Path.GetFileNameWithoutExtension(link_file_path);
                                        si.LinkFileFullPath = link_file_path;
                                        si.FullPath = lines[0];
                                        si.Parameter = lines[1];
                                        si.WorkingDirectory = lines[2];
                                        si.WindowState = (WINDOW_STATE)Enum.Parse(typeof(WINDOW_STATE), lines[3]);
                                        startup_information.Add(ReadApproved(si, register_place));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            using (RegistryKey run_key = GetHive(register_place).OpenSubKey(GetRunKeyName(register_place)))
                            {
                                if (null != run_key)
                                {
                                    foreach (string value_name in run_key.GetValueNames())
                                    {
                                        StartupInformation si = new StartupInformation();
                                        si.RegisterName = value_name;
                                        si.RawRegisterValue = run_key.GetValue(value_name) as string;
                                        SplitRawRegisterValue(si);
                                        startup_information.Add(ReadApproved(si, register_place));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return startup_information;
        }

        /// <summary>
        /// レジストリの値を、パスとパラメータに分ける
        /// ("パス" パラメータ、又は引用符のない ...exe パラメータ)
        /// </summary>
        private static void SplitRawRegisterValue(StartupInformation si)
        {
            try
            {
                string raw_register_value = si.RawRegisterValue ?? "";
                int path_end = raw_register_value.StartsWith("\"") ? raw_register_value.IndexOf('"', 1) : -1;
                int parameter_start = path_end + 1;
                if (0 < path_end)
                {
                    si.FullPath = raw_register_value.Substring(1, path_end - 1);
                }
                else
                {
                    path_end = raw_register_value.IndexOf(".exe ", StringComparison.OrdinalIgnoreCase);
                    path_end = (path_end < 0) ? raw_register_value.Length : path_end + 4;
                    parameter_start = path_end;
                    si.FullPath = raw_register_value.Substring(0, path_end);
                }
                si.Parameter = raw_register_value.Substring(parameter_start);
                if (si.Parameter.StartsWith(" "))
                {
                    si.Parameter = si.Parameter.Substring(1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 登録場所と、StartupApproved の値から登録状態を設定する
        /// </summary>
        private static StartupInformation ReadApproved(StartupInformation si, STARTUP_REGISTER_PLACE register_place)
        {
            try
            {
                si.RegisterPlace = register_place;
                si.RegisterState = true;
                if (null != GetApprovedKeyName(register_place))
                {
                    using (RegistryKey approved_key = GetHive(register_place).OpenSubKey(GetApprovedKeyName(register_place)))
                    {
                        byte[] approved_value = (null == approved_key) ? null : approved_key.GetValue(GetApprovedValueName(register_place, si.RegisterName)) as byte[];
                        // 先頭の値が奇数 (03 など) なら無効
                        if (null != approved_value && 0 < approved_value.Length && 1 == (approved_value[0] & 1))
                        {
                            si.RegisterState = false;
                        }
                    }
                }
            }
            catch
            {
            }
            return si;
        }

        /// <summary>
        /// StartupApproved の値を書き込む (RunOnce には無効化がないので false)
        /// </summary>
        private static bool SetApproved(STARTUP_REGISTER_PLACE register_place, string register_name, bool cancel)
        {
            bool result = false;
            try
            {
                if (null != GetApprovedKeyName(register_place))
                {
                    // 4 バイトの状態 (02 = 有効、03 = 無効) と 8 バイトの無効化した日時
                    byte[] approved_value = new byte[12];
                    approved_value[0] = (byte)(cancel ? 0x03 : 0x02);
                    if (cancel)
                    {
                        BitConverter.GetBytes(DateTime.Now.ToFileTime()).CopyTo(approved_value, 4);
                    }
                    using (RegistryKey approved_key = GetHive(register_place).CreateSubKey(GetApprovedKeyName(register_place)))
                    {
                        approved_key.SetValue(GetApprovedValueName(register_place, register_name), approved_value, RegistryValueKind.Binary);
                    }
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 登録場所のハイブ (ログオンユーザーは HKCU、それ以外は HKLM)
        /// </summary>
        private static RegistryKey GetHive(STARTUP_REGISTER_PLACE register_place)
        {
            switch (register_place)
            {
                case STARTUP_REGISTER_PLACE.STARTUP_FOLDER_CONNECTION_USER:
                case STARTUP_REGISTER_PLACE.REGISTRY_CONNECTION_USER:
                case STARTUP_REGISTER_PLACE.REGISTRY_NEXT_TIME_ONLY_CONNECTION_USER:
                    return Registry.CurrentUser;
                default:
                    return Registry.LocalMachine;
            }
        }

        /// <summary>
        /// Run / RunOnce のキー名 (スタートアップフォルダは null)
        /// </summary>
        private static string GetRunKeyName(STARTUP_REGISTER_PLACE register_place)
        {
            switch (register_place)
            {
                case STARTUP_REGISTER_PLACE.REGISTRY_CONNECTION_USER:
                case STARTUP_REGISTER_PLACE.REGISTRY_ALL_USERS:
                    return m_current_version_key + "\\Run";
                case STARTUP_REGISTER_PLACE.REGISTRY_NEXT_TIME_ONLY_CONNECTION_USER:
                case STARTUP_REGISTER_PLACE.REGISTRY_NEXT_TIME_ONLY_ALL_USERS:
                    return m_current_version_key + "\\RunOnce";
                case STARTUP_REGISTER_PLACE.REGISTRY_ALL_USERS_32_BIT:
                    return m_current_version_key.Replace("SOFTWARE\\", "SOFTWARE\\WOW6432Node\\") + "\\Run";
                case STARTUP_REGISTER_PLACE.REGISTRY_NEXT_TIME_ONLY_ALL_USERS_32_BIT:
                    return m_current_version_key.Replace("SOFTWARE\\", "SOFTWARE\\WOW6432Node\\") + "\\RunOnce";
                default:
                    return null;
            }
        }

        /// <summary>
        /// StartupApproved のキー名 (無効化のない RunOnce は null)
        /// </summary>
        private static string GetApprovedKeyName(STARTUP_REGISTER_PLACE register_place)
        {
            switch (register_place)
            {
                case STARTUP_REGISTER_PLACE.STARTUP_FOLDER_CONNECTION_USER:
                case STARTUP_REGISTER_PLACE.STARTUP_FOLDER_ALL_USERS:
                    return m_startup_approved_key + "StartupFolder";
                case STARTUP_REGISTER_PLACE.REGISTRY_CONNECTION_USER:
                case STARTUP_REGISTER_PLACE.REGISTRY_ALL_USERS:
                    return m_startup_approved_key + "Run";
                case STARTUP_REGISTER_PLACE.REGISTRY_ALL_USERS_32_BIT:
                    return m_startup_approved_key + "Run32";
                default:
                    return null;
            }
        }

        /// <summary>
        /// StartupApproved の値の名前 (スタートアップフォルダはファイル名)
        /// </summary>
        private static string GetApprovedValueName(STARTUP_REGISTER_PLACE register_place, string register_name)
        {
            return (null != GetStartupFolder(register_place)) ? register_name + m_link_file_extension : register_name;
        }

        /// <summary>
        /// スタートアップフォルダのパス (レジストリの場所は null)。
        /// 特殊フォルダが空の環境 (Mono など) では Windows と同じ構成を ApplicationData の下に使う。
        /// </summary>
        private static string GetStartupFolder(STARTUP_REGISTER_PLACE register_place)
        {
            string startup_folder = null;
            if (register_place <= STARTUP_REGISTER_PLACE.STARTUP_FOLDER_ALL_USERS)
            {
                bool all_users = (STARTUP_REGISTER_PLACE.STARTUP_FOLDER_ALL_USERS == register_place);
                startup_folder = Environment.GetFolderPath(all_users ? Environment.SpecialFolder.CommonStartup : Environment.SpecialFolder.Startup);
                if (string.IsNullOrEmpty(startup_folder))
                {
                    startup_folder = Environment.GetFolderPath(all_users ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData) + "\\Microsoft\\Windows\\Start Menu\\Programs\\Startup";
                }
            }
            return startup_folder;
        }
    }
}
