/*
 * アンインストーラー。インストーラー (MainWindow.RunInstall) が作ったものを削除する：
 * アンインストール情報のレジストリキー、ショートカット (デスクトップとスタートメニュー、全ユーザーと
 * ユーザー)、インストールしたファイルと Language フォルダ、インストールフォルダ。
 * 実行中の自分自身と、インストールフォルダは、Windows の次回起動時に削除する。
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Install_BriviRo
{
    public class Uninstall
    {
        /// <summary>次回起動時に削除する</summary>
        private const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool MoveFileEx(string existing_file_name, string new_file_name, int flags);

        [STAThread]
        public static void Main()
        {
            try
            {
                // The install folder is the folder of the running executable (command-line
                // argument 0, made absolute), so the uninstaller cleans up whichever folder it is
                // started from.
                string install_path = Path.GetDirectoryName(Path.GetFullPath(Environment.GetCommandLineArgs()[0]));

                // アンインストール情報
                DeleteRegistry();

                // ショートカット
                foreach (Environment.SpecialFolder folder in new Environment.SpecialFolder[] { Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolder.CommonDesktopDirectory, Environment.SpecialFolder.Programs, Environment.SpecialFolder.CommonPrograms })
                {
                    // All four shortcut locations are tried, covering per-user and all-users
                    // desktop and Start Menu programs; a location without the shortcut is not an
                    // error.
                    DeleteFile(Environment.GetFolderPath(folder) + "\\" + CommonData.m_shortcut_file_name);
                }

                // インストールしたファイル
                foreach (string file_name in new string[] { "EvbeRixStartupControl.dll", "EvbeRixUpdateCheck.dll", CommonData.m_shortcut_application_file_name, "ElviNo.exe", "Readme.txt" })
                {
                    DeleteFile(install_path + "\\" + file_name);
                }
                if (Directory.Exists(install_path + "\\" + CommonData.m_language_folder_name))
                {
                    // Recursive delete removes the Language folder with its contents; if it
                    // throws, Main's catch skips the restart-time deletions below.
                    Directory.Delete(install_path + "\\" + CommonData.m_language_folder_name, true);
                }

                // 実行中のアンインストーラーと、インストールフォルダ (空の場合)
                MoveFileEx(install_path + "\\" + CommonData.m_uninstaller_file_name, null, MOVEFILE_DELAY_UNTIL_REBOOT);
                // With a null target and the delay flag, MoveFileEx only queues deletion for the
                // next restart, since the running executable cannot delete itself. The file is
                // queued before the folder so it is gone first, because Windows removes the folder
                // at restart only if it is empty.
                MoveFileEx(install_path, null, MOVEFILE_DELAY_UNTIL_REBOOT);
            }
            catch
            {
                // 処理しない
            }
        }

        private static void DeleteRegistry()
        {
            try
            {
                // Passing false makes a missing key a no-op, and other failures are ignored so the
                // file steps still run.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + CommonData.m_registry_install_key_name, false);
            }
            catch
            {
                // 処理しない
            }
        }

        private static void DeleteFile(string file_path)
        {
            try
            {
                // Exceptions are swallowed so one undeletable file does not stop deletion of the
                // rest.
                File.Delete(file_path);
            }
            catch
            {
                // 処理しない
            }
        }
    }
}
