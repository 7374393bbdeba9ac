/*
 * A modal message box window with up to four buttons, plus MyMessageBox, the static entry point
 * that builds one, shows it with ShowDialog and returns the button the user pressed. Initialize
 * sets the owner or centred placement, title and message, chooses which buttons are visible,
 * labels them from the shared static texts and widens the window to fit the title. Each button's
 * handler records its result in m_result and closes the window, and MyMessageBox reads m_result
 * only after ShowDialog returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// ElmenixMessageBox.xaml の相互作用ロジック
    /// </summary>
    public partial class ElmenixMessageBox : Window
    {
        /// <summary>
        /// Static, so one assignment relabels every box created afterwards; the texts are read when
        /// a box is initialised, not while it is shown.
        /// </summary>
        public static string m_ok = "OK";
        public static string m_yes = "Yes";
        public static string m_no = "No";
        public static string m_cancel = "Cancel";

        /// <summary>
        /// Starts as CANCEL, so closing the window any way other than a button, or closing a box
        /// with no buttons, reports CANCEL.
        /// </summary>
        public ElmenixMessageBoxResult m_result = ElmenixMessageBoxResult.CANCEL;

        public ElmenixMessageBox()
        {
            try
            {
                InitializeComponent();
                // With no arguments the box has an empty title and message and every button
                // hidden.
                Initialize("", "", ElmenixMessageBoxButton.NONE, null);
            }
            catch (Exception ex)
            {

            }
        }

        public ElmenixMessageBox(string title, string message,ElmenixMessageBoxButton button,Window parent_window)
        {
            try
            {
                InitializeComponent();
                Initialize(title, message, button,parent_window);
            }
            catch (Exception ex)
            {

            }
        }

        private void Initialize(string title,string message,ElmenixMessageBoxButton button,Window parent_window)
        {
            try
            {
                try
                {
                    // An owner keeps the box above that window; without one the box is centred on
                    // the screen. A failure here is ignored so the rest of the setup still runs.
                    if (parent_window != null)
                    {
                        Owner = parent_window;
                    }
                    else
                    {
                        WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                }
                catch (Exception ex)
                {

                }

                this.Title = title;
                text_block_message.Text = message;
                // Hidden, unlike Collapsed, keeps each button's space in the row, so the visible
                // buttons stay at fixed positions. Each case focuses its first visible button, so
                // Enter activates OK or Yes, while NONE leaves no button to close the box.
                switch (button)
                {
                    case ElmenixMessageBoxButton.NONE:
                        button_ok.Visibility = Visibility.Hidden;
                        button_yes.Visibility = Visibility.Hidden;
                        button_no.Visibility = Visibility.Hidden;
                        button_cancel.Visibility = Visibility.Hidden;
                        break;

                    case ElmenixMessageBoxButton.OK:
                        button_ok.Visibility = Visibility.Visible;
                        button_ok.Focus();
                        button_yes.Visibility = Visibility.Hidden;
                        button_no.Visibility = Visibility.Hidden;
                        button_cancel.Visibility = Visibility.Hidden;
                        break;

                    case ElmenixMessageBoxButton.YES_NO:
                        button_ok.Visibility = Visibility.Hidden;
                        button_yes.Visibility = Visibility.Visible;
                        button_yes.Focus();
                        button_no.Visibility = Visibility.Visible;
                        button_cancel.Visibility = Visibility.Hidden;
                        break;

                    case ElmenixMessageBoxButton.YES_CANCEL:
                        button_ok.Visibility = Visibility.Hidden;
                        button_yes.Visibility = Visibility.Visible;
                        button_yes.Focus();
                        button_no.Visibility = Visibility.Hidden;
                        button_cancel.Visibility = Visibility.Visible;
                        break;

                    case ElmenixMessageBoxButton.YES_NO_CANCEL:
                        button_ok.Visibility = Visibility.Hidden;
                        button_yes.Visibility = Visibility.Visible;
                        button_yes.Focus();
                        button_no.Visibility = Visibility.Visible;
                        button_cancel.Visibility = Visibility.Visible;
                        break;
                }

                button_ok.Content = m_ok;
                button_yes.Content = m_yes;
                button_no.Content = m_no;
                button_cancel.Content = m_cancel;

                // Measures the title in the window's font so the window can be made wide enough
                // for the title text. A failure here (a null title) is ignored like the owner's, so
                // the handlers below are still attached.
                try
                {
                    FormattedText formattedText = null;
                    formattedText = new FormattedText(title, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch), this.FontSize, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);

                    System.Windows.Interop.WindowInteropHelper windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(this);
                    System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(windowInteropHelper.Handle);
                    // The screen's pixels are turned into the window's device-independent units.
                    double screen_width = screen.Bounds.Width / VisualTreeHelper.GetDpi(this).DpiScaleX;
                    // MinWidth is the title width plus 80, capped at the screen width minus 10: a
                    // 300-unit title gives 380, while on a 1024-wide screen a 1000-unit title gives
                    // 1014.
                    if(screen_width < formattedText.Width + 80)
                    {
                        this.MinWidth = screen_width - 10;
                    }
                    else
                    {
                        this.MinWidth = formattedText.Width + 80;
                    }
                }
                catch (Exception ex)
                {

                }

                // Handlers are attached here, so each constructor call wires them exactly once.
                button_ok.Click += new RoutedEventHandler(Button_ok_Click);
                button_yes.Click += new RoutedEventHandler(Button_yes_Click);
                button_no.Click += new RoutedEventHandler(Button_no_Click);
                button_cancel.Click += new RoutedEventHandler(Button_cancel_Click);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// All four click handlers share this pattern: record the result, then close, which returns
        /// control to ShowDialog in MyMessageBox.
        /// </summary>
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_result = ElmenixMessageBoxResult.OK;
                Close();
            }
            catch (Exception ex)
            {

            }
        }

        private void Button_yes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_result = ElmenixMessageBoxResult.YES;
                Close();
            }
            catch (Exception ex)
            {

            }
        }

        private void Button_no_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_result = ElmenixMessageBoxResult.NO;
                Close();
            }
            catch (Exception ex)
            {

            }
        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_result = ElmenixMessageBoxResult.CANCEL;
                Close();
            }
            catch (Exception ex)
            {

            }
        }
    }

    public class MyMessageBox
    {
        /// <summary>
        /// Shows a box with nothing to click, so only closing the window ends it, and the result is
        /// CANCEL.
        /// </summary>
        static public ElmenixMessageBoxResult Show()
        {
            ElmenixMessageBoxResult elmenix_message_box_result = ElmenixMessageBoxResult.CANCEL;

            try
            {
                ElmenixMessageBox elmenix_message_box = new ElmenixMessageBox();
                elmenix_message_box.ShowDialog();
                elmenix_message_box_result = elmenix_message_box.m_result;
            }
            catch (Exception ex)
            {

            }

            return elmenix_message_box_result;
        }

        /// <summary>
        /// Blocks until the box closes; parent_window becomes the owner when given, and any
        /// exception during creation or display yields CANCEL.
        /// </summary>
        static public ElmenixMessageBoxResult Show(string title, string message, ElmenixMessageBoxButton button, Window parent_window = null)
        {
            ElmenixMessageBoxResult elmenix_message_box_result = ElmenixMessageBoxResult.CANCEL;

            try
            {
                ElmenixMessageBox elmenix_message_box = new ElmenixMessageBox(title, message, button, parent_window);
                elmenix_message_box.ShowDialog();
                elmenix_message_box_result = elmenix_message_box.m_result;
            }
            catch (Exception ex)
            {

            }

            return elmenix_message_box_result;
        }
    }

    //
    // MessageBoxで使う戻り値。
    //
    public enum ElmenixMessageBoxResult
    {
        /// <summary>
        /// CANCEL also stands for a box closed without a button or one that failed to build.
        /// </summary>
        OK,
        YES,
        NO,
        CANCEL,
    }

    //
    // MessageBoxに使いたいボタンを指定するための列挙型。
    //
    public enum ElmenixMessageBoxButton
    {
        /// <summary>
        /// NONE shows no buttons, so only the title bar can close the box.
        /// </summary>
        NONE,
        OK,
        YES_NO,
        YES_CANCEL,
        YES_NO_CANCEL,
    }
}
