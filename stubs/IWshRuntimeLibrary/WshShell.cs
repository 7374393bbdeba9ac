/*
 * スタブ：Windows Script Host のショートカットオブジェクト (COM の IWshRuntimeLibrary) の代わりです。
 * Windows 以外でインストーラーをビルドする時だけ使い、Windows では本物の型ライブラリを参照します。
 * Save は、リンク先とウィンドウの表示方法を書いた小さなショートカットファイルを作ります。
 */
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>
        /// ショートカットを作成 (保存は Save で行う)
        /// </summary>
        /// <param name="path_link">ショートカットファイルのパス</param>
        public object CreateShortcut(string path_link)
        {
            return new WshShortcut(path_link);
        }
    }

    public class WshShortcut : IWshShortcut
    {
        /// <summary>ショートカットファイルのパス</summary>
        private string m_path_link;

        public WshShortcut(string path_link)
        {
            m_path_link = path_link;
        }

        public string TargetPath { get; set; }
        public int WindowStyle { get; set; }

        /// <summary>
        /// リンク先とウィンドウの表示方法をファイルに書き込む
        /// </summary>
        public void Save()
        {
            File.WriteAllLines(m_path_link, new string[] { TargetPath, WindowStyle.ToString() });
        }
    }
}
