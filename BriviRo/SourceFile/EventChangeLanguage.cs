/*
 * 言語が変更されたことを各ページに知らせるイベント。ApplicationData が一つ持ち、各ページが登録する。
 * 言語を読み直した側が DoEvent を呼ぶ。
 */
using System;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// 言語変更イベントのデータ
    /// </summary>
    public class EventDataArgsChangeLanguage : EventArgs
    {
    }

    /// <summary>
    /// 言語変更イベント
    /// </summary>
    public class EventChangeLanguage
    {
        /// <summary>
        /// Handlers get the raising EventChangeLanguage as sender and an argument that carries no
        /// data, so a handler learns only that the language changed and has to read the new texts
        /// from elsewhere.
        /// </summary>
        public delegate void EventHandler(object sender, SourceFile.EventDataArgsChangeLanguage event_data_args_change_language);

        /// <summary>
        /// 言語が変更された
        /// </summary>
        public event EventHandler EventDataArgsChangeLanguage;

        /// <summary>
        /// イベントを発生させる
        /// </summary>
        public void DoEvent()
        {
            try
            {
                // With no handler registered, the null-conditional call does nothing. An exception
                // from any handler is swallowed here, and because a multicast invoke stops at the
                // first throw, the handlers after it are not called.
                EventDataArgsChangeLanguage?.Invoke(this, new SourceFile.EventDataArgsChangeLanguage());
            }
            catch
            {
            }
        }
    }
}
