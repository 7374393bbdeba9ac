/*
 * スタブ：作者の EvbeRixUpdateCheck.dll (FreeEcho.UpdateCheck) の代わりとなる小さな実装です。
 * 呼び出し側 (CommonFunction.UpdateConfirmation) が使うメンバーだけを持ちます。
 * URL の先にあるテキスト (最新のバージョン番号) を取得し、実行ファイルのファイルバージョンと比べます。
 */
using System;
using System.Diagnostics;
using System.Net;

namespace FreeEcho.UpdateCheck
{
    /// <summary>
    /// 更新確認の結果
    /// </summary>
    public enum UPDATE_CHECK_RESULT
    {
        /// <summary>確認に失敗</summary>
        ERROR,
        /// <summary>最新バージョン</summary>
        OK,
        /// <summary>新しいバージョンがある</summary>
        UPDATE,
    }

    public class UpdateCheck
    {
        /// <summary>
        /// URL のバージョン番号と実行ファイルのファイルバージョンを比べる
        /// </summary>
        /// <param name="file_path">実行ファイルのパス</param>
        /// <param name="url">最新のバージョン番号が書かれたファイルの URL</param>
        /// <returns>新しい方が URL 側なら UPDATE、同じか古いなら OK、失敗なら ERROR</returns>
        public static UPDATE_CHECK_RESULT CheckFileURL(string file_path, string url)
        {
            UPDATE_CHECK_RESULT result = UPDATE_CHECK_RESULT.ERROR;
            try
            {
                using (WebClient web_client = new WebClient())
                {
                    Version latest_version = new Version(web_client.DownloadString(url).Trim());
                    Version file_version = new Version(FileVersionInfo.GetVersionInfo(file_path).FileVersion);
                    result = (file_version < latest_version) ? UPDATE_CHECK_RESULT.UPDATE : UPDATE_CHECK_RESULT.OK;
                }
            }
            catch
            {
            }
            return result;
        }
    }
}
