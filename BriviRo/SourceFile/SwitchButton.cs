/*
 * 有効と無効を切り替えるボタン。クリックで Validity が反転し、EventChangeValidity のイベントが
 * 発生する。状態はチェックボックスのチェックでそのまま見える。
 */
using System;
using System.Windows.Controls;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// 切り替えイベントのデータ
    /// </summary>
    public class EventDataArgsSwitchButton : EventArgs
    {
    }

    /// <summary>
    /// 切り替えイベント
    /// </summary>
    public class EventSwitchButton
    {
        public delegate void EventHandler(object sender, SourceFile.EventDataArgsSwitchButton event_data_args_switch_button);

        /// <summary>
        /// 有効状態が変更された
        /// </summary>
        public event EventHandler EventDataArgsSwitchButton;

        /// <summary>
        /// イベントを発生させる
        /// </summary>
        /// <param name="sender">送信元</param>
        public void DoEvent(object sender)
        {
            // An exception from any handler is caught here, so handlers after it in the invocation
            // list are not called and the click still completes.
            try
            {
                // With no subscribers the null-conditional call does nothing; each raise passes a
                // fresh empty argument object.
                EventDataArgsSwitchButton?.Invoke(sender, new SourceFile.EventDataArgsSwitchButton());
            }
            catch
            {
            }
        }
    }

    public class SwitchButton : CheckBox
    {
        /// <summary>
        /// クリックで有効状態が変更されたイベント
        /// </summary>
        public EventSwitchButton EventChangeValidity = new EventSwitchButton();

        /// <summary>
        /// 有効状態 (コードから設定してもイベントは発生しない)
        /// </summary>
        public bool Validity
        {
            // IsChecked is a nullable bool, so both an unchecked box and an indeterminate (null)
            // state read as false.
            get { return (true == IsChecked); }
            set { IsChecked = value; }
        }

        /// <summary>
        /// クリックされた (有効状態を反転してイベントを発生させる)
        /// </summary>
        protected override void OnClick()
        {
            try
            {
                // The base click toggles IsChecked before the event is raised, so handlers that
                // read Validity already see the new state.
                base.OnClick();
                // The button itself is passed as sender.
                EventChangeValidity.DoEvent(this);
            }
            catch
            {
            }
        }
    }
}
