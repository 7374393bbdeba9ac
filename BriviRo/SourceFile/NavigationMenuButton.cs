/*
 * メニューのボタン。クリックされると、メンバー Click のイベント Click が MenuButtonEventDataArgs と
 * 共に発生する。アイコンの絵がないので、空の四角のボタンになる (説明はツールチップ)。
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// メニューボタンのイベントデータ
    /// </summary>
    public class MenuButtonEventDataArgs : EventArgs
    {
    }

    /// <summary>
    /// メニューボタンのクリックイベント
    /// </summary>
    public class EventMenuButton
    {
        /// <summary>
        /// The argument carries no data, so handlers tell buttons apart only by sender.
        /// </summary>
        public delegate void EventHandler(object sender, MenuButtonEventDataArgs menu_button_event_data_args);

        /// <summary>
        /// クリックされた
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// イベントを発生させる
        /// </summary>
        /// <param name="sender">送信元</param>
        public void DoEvent(object sender)
        {
            try
            {
                Click?.Invoke(sender, new MenuButtonEventDataArgs());
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// The field named Click hides Button.Click. Code holding a NavigationMenuButton therefore
    /// subscribes through Click.Click, while code holding it as a Button still reaches the routed
    /// Click event.
    /// </summary>
    public class NavigationMenuButton : Button
    {
        /// <summary>
        /// クリックイベント (Click.Click に登録する)
        /// </summary>
        public new EventMenuButton Click = new EventMenuButton();

        public NavigationMenuButton()
        {
            try
            {
                // アイコンの代わりの空の四角
                Width = 40;
                // 40 by 40 with a margin of 2 on each side takes 44 by 44 units of layout space.
                Height = 40;
                Margin = new Thickness(2);
            }
            catch
            {
            }
        }

        /// <summary>
        /// クリックされた
        /// </summary>
        protected override void OnClick()
        {
            try
            {
                // base.OnClick raises the routed Click and runs any command first, and then the
                // custom event fires with this button as sender.
                base.OnClick();
                Click.DoEvent(this);
            }
            catch
            {
            }
        }
    }
}
