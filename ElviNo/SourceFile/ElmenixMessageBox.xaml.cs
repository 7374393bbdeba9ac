/*
 * Shows a modal message dialog modelled on the Windows message box and reports which button closed
 * it. Each constructor builds the window through Initialize, which does four things: it picks the
 * visible buttons, labels them from the static caption fields, widens the window to fit the title,
 * and attaches the click handlers. Every click handler stores its result in m_result and closes
 * the window. MyMessageBox wraps this by building a box, blocking in ShowDialog and returning
 * m_result. The captions are static and shared by every box, so they must be set before a box is
 * built.
 */
using BriviRo.SourceFile;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;

namespace ElviNo.SourceFile
{
    /// <summary>
    /// ElmenixMessageBox.xaml の相互作用ロジック
    /// </summary>
    public partial class ElmenixMessageBox : Window
    {
        /// <summary>
        /// Starts as CANCEL, so closing through the title bar, which runs no click handler, reports
        /// CANCEL.
        /// </summary>
        public ElmenixMessageBoxResult    m_result = ElmenixMessageBoxResult.CANCEL;

        //
        // 初期化処理。
        //
        public ElmenixMessageBox()
        {
            try
            {
                InitializeComponent();
                // The parameterless form builds an untitled box with no buttons, centred on the
                // screen, that can only be closed from its title bar.
                Initialize("", "", ElmenixMessageBoxButton.NONE, null);
            }
            catch
            {
                //無処理。
            }
        }

        //
        // Windows標準のメッセージボックスみたいな初期化(もどき)。
        // 引数は、Windows標準のメッセージボックスの初期化を参考に。
        //
        public ElmenixMessageBox(string title, string message, ElmenixMessageBoxButton button, Window parent_window)
        {
            try
            {
                InitializeComponent();
                Initialize(title, message, button, parent_window);
            }
            catch
            {
                //無処理。
            }
        }

        //
        // お初期化。
        //
        private void Initialize(string title, string message, ElmenixMessageBoxButton button, Window parent_window)
        {
            // Every step below sits in one try, so a throw skips all later steps. The owner and the
            // width have tries of their own, so a failure there still leaves the handlers attached.
            try
            {
                //親設定。
                try
                {
                    // With no parent the box is centred on the screen. With a parent, the box is
                    // owned by parent_window, which keeps it above that window, and the startup
                    // location stays at its default.
                    if (null == parent_window)
                    {
                        //親がNULLの場合は、なんかディスプレイの中央に表示するのかな？よくわからないから、画面の中央に表示するようにしとこ。
                        WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                    else
                    {
                        //親があったら親の中央に表示されるみたいだから、そのままにしておこ。
                        Owner = parent_window;
                    }
                }
                catch
                {
                    //無処理。
                }

                //メッセージボックスのタイトル設定。
                Title = title;

                //メッセージボックスのメッセージ設定。
                text_block_message.Text = message;

                //メッセージボックスのボタン設定。
                switch (button)
                {
                    case ElmenixMessageBoxButton.NONE:
                        //なんかよくわからないから、ボタン全部非表示。ボタンがないから閉じられない。
                        button_ok.Visibility = Visibility.Collapsed;
                        button_yes.Visibility = Visibility.Collapsed;
                        button_no.Visibility = Visibility.Collapsed;
                        button_cancel.Visibility = Visibility.Collapsed;
                    break;
                    case ElmenixMessageBoxButton.OK:
                        //まずは、ボタンの表示とフォーカスの設定。
                        button_ok.Visibility = Visibility.Visible;
                        button_ok.Focus();
                        //他のボタンを非表示。
                        button_yes.Visibility = Visibility.Collapsed;
                        button_no.Visibility = Visibility.Collapsed;
                        button_cancel.Visibility = Visibility.Collapsed;
                    break;
                    case ElmenixMessageBoxButton.YES_NO:
                        //まずは、ボタンの表示とフォーカスの設定。
                        button_yes.Visibility = Visibility.Visible;
                        // In every Yes case, keyboard focus starts on Yes rather than on No or
                        // Cancel.
                        button_yes.Focus();
                        button_no.Visibility = Visibility.Visible;
                        //他のボタンを非表示。
                        button_ok.Visibility = Visibility.Collapsed;
                        button_cancel.Visibility = Visibility.Collapsed;
                    break;
                    case ElmenixMessageBoxButton.YES_CANCEL:
                        //まずは、ボタンの表示とフォーカスの設定。
                        button_yes.Visibility = Visibility.Visible;
                        button_yes.Focus();
                        button_cancel.Visibility = Visibility.Visible;
                        //他のボタンを非表示。
                        button_ok.Visibility = Visibility.Collapsed;
                        button_no.Visibility = Visibility.Collapsed;
                    break;
                    case ElmenixMessageBoxButton.YES_NO_CANCEL:
                        //まずは、ボタンの表示とフォーカスの設定。
                        button_yes.Visibility = Visibility.Visible;
                        button_yes.Focus();
                        button_no.Visibility = Visibility.Visible;
                        button_cancel.Visibility = Visibility.Visible;
                        //他のボタンを非表示。
                        button_ok.Visibility = Visibility.Collapsed;
                    break;
                    // Any other value leaves all four buttons at their XAML default, which is
                    // visible.
                    default:
                    break;
                }

                //メッセージボックスのボタンテキスト設定。
                button_ok.Content = m_ok;
                // Captions are copied from the static fields when the box is built, so changing a
                // field later relabels only boxes built afterwards.
                button_yes.Content = m_yes;
                button_no.Content = m_no;
                button_cancel.Content = m_cancel;

                //
                // タイトルの長さからウィンドウの領域を決める。
                //
                try
                {
                    // The title is measured in the window's own font at the current DPI, and
                    // MinWidth becomes that width plus 80, capped at the screen width minus 10.
                    // For example, a title 220 wide gives MinWidth 300, while on a screen 1920
                    // wide a title measuring 1900 would need 1980, so MinWidth is set to 1910.
                    FormattedText text = null;

                    //文字測定用のデータを取得する。
                    text = new FormattedText(
                        title,
                        System.Globalization.CultureInfo.CurrentUICulture,
                        System.Windows.FlowDirection.LeftToRight,
                        new Typeface(
                            FontFamily,
                            FontStyle,
                            FontWeight,
                            FontStretch
                        ),
                        FontSize,
                        Brushes.Black,
                        VisualTreeHelper.GetDpi(this).PixelsPerDip
                    );

                    //起動中のウィンドウの座標を取得する。
                    WindowInteropHelper interop_helper = new WindowInteropHelper(this);
                    // The cap uses the full Bounds width, not the working area, of the screen that
                    // Screen.FromHandle reports for this window's handle, turned from pixels into
                    // device-independent units.
                    Screen screen = System.Windows.Forms.Screen.FromHandle(interop_helper.Handle);
                    double screen_width = screen.Bounds.Width / VisualTreeHelper.GetDpi(this).DpiScaleX;

                    //取得した文字サイズとウィンドウの座標から文字が収まるウィンドウを持ったMinWidthを決める。
                    if (screen_width < (text.Width + 80))
                    {
                        //ディスプレイの横幅より大きくなった場合は、ディスプレイの横幅に収まるようにする。
                        MinWidth = (screen_width - 10);
                    }
                    else
                    {
                        //普通の場合は、そのまま設定する。
                        MinWidth = (text.Width + 80);
                    }
                }
                catch
                {
                    //無処理。
                }

                //イベント登録。
                button_ok.Click += Button_ok_Click;
                // Handlers are attached last; the owner and the width are guarded, so a failure in
                // either still leaves the buttons their handlers.
                button_yes.Click += Button_yes_Click;
                button_no.Click += Button_no_Click;
                button_cancel.Click += Button_cancel_Click;
            }
            catch
            {
                //無処理。
            }
        }

        //
        // OKボタンが押された時の処理。
        //
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            // Each handler stores its own result before Close, because MyMessageBox reads m_result
            // only after ShowDialog returns.
            try
            {
                //結果を代入。
                m_result = ElmenixMessageBoxResult.OK;

                //メッセージボックスを閉じる。
                Close();
            }
            catch
            {
                //無処理。
            }
        }

        //
        // Yesボタンが押された時の処理。
        //
        private void Button_yes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //結果を代入。
                m_result = ElmenixMessageBoxResult.YES;

                //メッセージボックスを閉じる。
                Close();
            }
            catch
            {
                //無処理。
            }
        }

        //
        // Noボタンが押された時の処理。
        //
        private void Button_no_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //結果を代入。
                m_result = ElmenixMessageBoxResult.NO;

                //メッセージボックスを閉じる。
                Close();
            }
            catch
            {
                //無処理。
            }
        }

        //
        // Cancelボタンが押された時の処理。
        //
        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //結果を代入。
                m_result = ElmenixMessageBoxResult.CANCEL;

                //メッセージボックスを閉じる。
                Close();
            }
            catch
            {
                //無処理。
            }
        }


        /// <summary>
        /// Caption fields shared by all boxes. MainWindow overwrites them with the loaded language
        /// before any box is shown, and these English words remain when it does not.
        /// </summary>
        public static string m_ok = "OK";
        public static string m_yes = "Yes";
        public static string m_no = "No";
        public static string m_cancel = "Cancel";
    }













    //
    // MessageBoxみたいに使えるクラス。
    //
    public class MyMessageBox
    {
        //
        // 引数何もなしもどき。
        //
        public static ElmenixMessageBoxResult Show()
        {
            // CANCEL is returned both when the box is closed without a button and when building or
            // showing it throws.
            ElmenixMessageBoxResult result = ElmenixMessageBoxResult.CANCEL;

            try
            {
                ElmenixMessageBox elmenix_message_box = new ElmenixMessageBox();
                // ShowDialog blocks until the box closes, so the m_result read next is final.
                elmenix_message_box.ShowDialog();
                result = elmenix_message_box.m_result;
            }
            catch
            {
                //無処理。
            }

            return result;
        }

        //
        // Windows標準のメッセージボックスみたいな初期化(もどき)。
        // 引数は、Windows標準のメッセージボックスの初期化を参考に。
        //
        public static ElmenixMessageBoxResult Show(string title, string message, ElmenixMessageBoxButton button, Window parent_window = null)
        {
            ElmenixMessageBoxResult result = ElmenixMessageBoxResult.CANCEL;

            try
            {
                // parent_window defaults to null, which centres the box on the screen.
                ElmenixMessageBox elmenix_message_box = new ElmenixMessageBox(title, message, button, parent_window);
                elmenix_message_box.ShowDialog();
                result = elmenix_message_box.m_result;
            }
            catch
            {
                //無処理。
            }

            return result;
        }
    }
}
