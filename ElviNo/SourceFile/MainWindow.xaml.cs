/*
 * Launches the registered programs at sign-in. It reads the settings and language data, labels the
 * small progress window and places it at the bottom right of the primary screen. It then starts
 * one DispatcherTimer whose Tick handler is chosen by the configured wait method. Only the enabled
 * entries registered to run by the software (place 100) are launched. The time handler
 * launches each entry once its delay has passed. The processor handler launches one entry per tick
 * while load is under the limit. The idle handler launches one entry per tick and waits for it to
 * accept input. Every launch goes through RunStartup, which marks the entry done first so it never
 * starts twice. The window closes itself when the bar is full, on run now, on cancel, or when
 * there is no settings file.
 */
using BriviRo.SourceFile;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace ElviNo.SourceFile
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Taken when the time wait starts; every time tick measures elapsed seconds from it.
        /// </summary>
        private System.DateTime         m_start_time = new DateTime();

        /// <summary>
        /// Created only for the processor wait and stays null for the other methods.
        /// </summary>
        private PerformanceCounter      m_performance_counter = null;

        /// <summary>
        /// Holds the settings and language text. The constructor fills it, and every handler reads
        /// its entry list and marks entries done in it.
        /// </summary>
        private ApplicationData         m_application_data = new ApplicationData();

        /// <summary>
        /// One timer serves all wait methods; the constructor attaches exactly one Tick handler to
        /// it, chosen by the wait method.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer    m_timer_startup = new DispatcherTimer();

        //
        // 初期化。
        //
        public MainWindow()
        {
            try
            {
                InitializeComponent();

                //
                // 各種初期設定。
                //
                {
                    string setting_file_name = null;

                    //アプリケーションパスを取得。
                    m_application_data.GetApplicationFolderPath();

                    //設定ファイル名を取得。
                    setting_file_name = m_application_data.GetSettingFileName();

                    //設定ファイルが存在する場合は、起動処理を開始する。
                    if (null != setting_file_name)
                    {
                        // Settings and language are read before the message box captions are set,
                        // so every later error box uses the loaded words. wait_time is reused
                        // below as a count of entries.
                        int wait_time = 0;

                        //設定ファイル読み込み。
                        m_application_data.ReadSettingData();

                        //言語設定ファイル読み込み。
                        m_application_data.ReadLanguageData(READ_LANGUAGE.ALL);

                        //OKボタン用の情報を設定。
                        ElmenixMessageBox.m_ok = m_application_data.m_language_data.m_language_data_briviro.m_ok;
                        //Yesボタン用の情報を設定。
                        ElmenixMessageBox.m_yes = m_application_data.m_language_data.m_language_data_briviro.m_yes;
                        //Noボタン用の情報を設定。
                        ElmenixMessageBox.m_no = m_application_data.m_language_data.m_language_data_briviro.m_no;
                        //Cancelボタン用の情報を設定。
                        ElmenixMessageBox.m_cancel = m_application_data.m_language_data.m_language_data_all_place.m_cancel;

                        //ウィンドウの各表示の初期化。
                        label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : ";
                        button_run_now.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_run_now;
                        button_cancel.Content = m_application_data.m_language_data.m_language_data_all_place.m_cancel;

                        //プログレスバーの値の初期化。
                        progress_bar_application_startup.Value = 0;

                        //ウィンドウを右下に移動させる。
                        Left = SystemParameters.WorkArea.Right - Width;
                        // Width and Height are the 300 by 130 from the XAML, so together with Left
                        // this puts the window flush with the right and bottom of the primary
                        // screen's working area, which SystemParameters gives in the window's
                        // device-independent units. For example, a 1920 by 1040 working area gives
                        // Left 1620 and Top 910.
                        Top = SystemParameters.WorkArea.Bottom - Height;

                        //待機タイプを判断。
                        switch (m_application_data.m_setting_data.m_wait_method)
                        {
                            // In the time method the bar counts seconds. Maximum is the longest
                            // delay among entries whose RegisterPlace is 100 and whose state is
                            // VALIDITY, and each one-second tick adds 1. For example, delays of 0:05
                            // and 1:30 give Maximum 90.
                            case WAIT_METHOD.TIME:
                                //タイマーの初期化。
                                m_timer_startup.Interval = new TimeSpan(0, 0, 1);
                                m_timer_startup.Tick += M_timer_startup_time_Tick;

                                //起動開始時間取得。
                                m_start_time = System.DateTime.Now;

                                //プログレスバーの初期化。
                                progress_bar_application_startup.Maximum = 0;
                                foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                                {
                                    //登録箇所がアプリケーションの起動箇所で、起動状態が起動する場合。
                                    if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                                        (STARTUP_STATE.VALIDITY == asi.RegisterState))
                                    {
                                        //最大値取得。
                                        if (progress_bar_application_startup.Maximum < ((asi.m_wait_minute * 60) + asi.m_wait_second))
                                        {
                                            progress_bar_application_startup.Maximum = ((asi.m_wait_minute * 60) + asi.m_wait_second);
                                        }
                                    }
                                }
                            break;
                            // In the processor and idle methods the bar counts entries instead.
                            // Maximum is the number of entries whose RegisterPlace is 100 and
                            // whose state is VALIDITY, and each launch adds 1.
                            case WAIT_METHOD.CPU_USE_RATE:
                                //CPU使用率用のタイマーの初期化。
                                m_performance_counter = new PerformanceCounter("Processor", "% Processor Time", "_Total", ".");
                                // A first NextValue has no earlier sample and reads 0, so it is
                                // taken here; the first tick, a second later, then gets a real
                                // reading.
                                m_performance_counter.NextValue();
                                // ウィンドウを閉じたらカウンターを解放する。
                                Closed += (sender, e) => m_performance_counter.Dispose();
                                m_timer_startup.Interval = new TimeSpan(0, 0, 1);
                                m_timer_startup.Tick += M_timer_startup_CpuUseRate_Tick;

                                //プログレスバーの初期化。
                                wait_time = 0;
                                foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                                {
                                    //登録箇所がアプリケーションの起動箇所で、起動状態が起動する場合。
                                    if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                                        (STARTUP_STATE.VALIDITY == asi.RegisterState))
                                    {
                                        //起動アプリケーション数を＋１する。
                                        wait_time++;
                                    }
                                }
                                //アプリケーション起動数を最大値に設定。
                                progress_bar_application_startup.Maximum = wait_time;
                            break;
                            // Ticks come every 100 ms, but each launch blocks until the program is
                            // idle, so the spacing depends on how long each program takes to
                            // become ready.
                            case WAIT_METHOD.AGO_PROCESS_IDLE:
                                //タイマーの初期化。
                                m_timer_startup.Interval = new TimeSpan(0, 0, 0, 0, 100);
                                m_timer_startup.Tick += M_timer_startup_AgoProcessIdle_Tick;

                                //プログレスバーの初期化。
                                wait_time = 0;
                                foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                                {
                                    //登録箇所がアプリケーションの起動箇所で、起動状態が起動する場合。
                                    if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                                        (STARTUP_STATE.VALIDITY == asi.RegisterState))
                                    {
                                        //起動アプリケーション数を＋１する。
                                        wait_time++;
                                    }
                                }
                                //アプリケーション起動数を最大値に設定。
                                progress_bar_application_startup.Maximum = wait_time;
                            break;
                        }

                        //残りアプリケーション表示の初期化。
                        label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : " + (int)(progress_bar_application_startup.Maximum - progress_bar_application_startup.Value);

                        //ウィンドウの表示非表示状態の設定。
                        if (false == m_application_data.m_setting_data.m_show_progress_state)
                        {
                            // Hiding the window does not stop the timer; launching carries on
                            // unseen, and the window still closes itself at the end.
                            Visibility = Visibility.Hidden;
                        }

                        //イベント登録。
                        button_run_now.Click += Button_run_now_Click;
                        // Handlers are attached only when a settings file exists, after every
                        // label has its text.
                        button_cancel.Click += Button_cancel_Click;

                        //起動待ちスタート。
                        m_timer_startup.Start();
                    }
                    else
                    {
                        //何もせずに終わらせる。
                        Close();

                        // Returning here skips the focus and Activate calls below, which apply
                        // only to a window that will run.
                        return;
                    }
                }

                //いろんな所からアクティブにされることがあるから、アクティブ呼んでおく。
                button_run_now.Focus();
                Activate();
            }
            catch
            {
                // Any error during setup shows one message in the loaded language and closes the
                // window.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
                Close();
            }
        }

        //
        // ｢今すぐ実行｣が押された時の処理。
        //
        private void Button_run_now_Click(object sender, RoutedEventArgs e)
        {
            // Launches every entry at place 100 whose state is VALIDITY and that has not run yet, in
            // list order. It then closes the window whether or not an error occurred.
            try
            {
                //待ち処理を停止。
                m_timer_startup.Stop();

                //アプリケーションの起動処理。
                foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                {
                    //登録箇所がアプリケーションの起動箇所で、起動状態が起動する、かつ実行済みじゃない。
                    if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                        (STARTUP_STATE.VALIDITY == asi.RegisterState) &&
                        (false == asi.m_execution_completion))
                    {
                        //アプリケーションの起動。
                        RunStartup(asi);

                        //ProgressBarの値を＋１
                        progress_bar_application_startup.Value += 1;

                        //残りアプリケーション表示の更新。
                        label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : " + (int)(progress_bar_application_startup.Maximum - progress_bar_application_startup.Value);
                    }
                }
            }
            catch
            {
                // RunStartup reports its own launch failures, so this catch sees only other
                // errors. After one, the remaining entries are skipped and the window closes.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }

            //とりあえず、起動を止める。
            Close();
        }

        //
        // ｢キャンセル｣が押された時の処理。
        //
        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            // Entries not yet launched stay unlaunched.
            try
            {
                //待ち処理を停止。
                m_timer_startup.Stop();

                //閉じる。
                Close();
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }
        }

        //
        // 待機方法に時間を使用している時に呼ばれる処理。
        //
        private void M_timer_startup_time_Tick(object sender, EventArgs e)
        {
            try
            {
                System.TimeSpan elapsed_time;
                // The bar advances by 1 each tick whether or not anything starts. WPF caps Value
                // at Maximum, so the end check below passes once the longest delay has elapsed, or
                // on the first tick if Maximum is 0.
                int wait_time = 0;

                //プログレスバーの開始時間からの経過時間を秒に変換して待機時間に入れる。
                elapsed_time = System.DateTime.Now - m_start_time;
                // Minutes and Seconds are the whole minute and second parts of the elapsed span,
                // and the added 1 lets an entry start one second early. For example, 4.3 s elapsed
                // gives wait_time 5, so a 0:05 entry starts on that tick. Several entries whose
                // delays have passed can start in one tick.
                wait_time = (elapsed_time.Minutes * 60) + elapsed_time.Seconds;

                //起動＋時間経過済み待機分追加。
                wait_time++;

                //ProgressBarの値を＋１
                progress_bar_application_startup.Value += 1;

                //アプリケーションの起動指定と、経過時間からアプリケーションを起動するか決める。
                foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                {
                    //登録箇所がアプリケーションの起動箇所で、起動状態が起動する、起動完了していない、起動時間経過済みの場合のみ。
                    if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                        (STARTUP_STATE.VALIDITY == asi.RegisterState) &&
                        (false == asi.m_execution_completion) &&
                        ((asi.m_wait_minute * 60) + asi.m_wait_second <= wait_time))
                    {
                        //アプリケーションの起動。
                        RunStartup(asi);

                        //残りアプリケーション表示の更新。
                        label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : " + (int)(progress_bar_application_startup.Maximum - progress_bar_application_startup.Value);
                    }
                }

                //残りアプリケーション表示の更新。
                label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : " + (int)(progress_bar_application_startup.Maximum - progress_bar_application_startup.Value);

                //終了判断。
                if (progress_bar_application_startup.Maximum <= progress_bar_application_startup.Value)
                {
                    //待ち処理を停止。
                    m_timer_startup.Stop();

                    //閉じる。
                    Close();
                }
            }
            catch
            {
                // The error is reported and the timer keeps running, so the next tick tries again.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }
        }

        //
        // 待機方法にCPU使用率を使用している時に呼ばれる処理。
        //
        private void M_timer_startup_CpuUseRate_Tick(object sender, EventArgs e)
        {
            try
            {
                // The reading is cut to an integer before the comparison. For example, 29.8%
                // becomes 29, which is below a limit of 30, so one entry starts.
                int wait_cpu_use_rate = 0;

                //現在のCPU使用率を取得。
                wait_cpu_use_rate = (int)m_performance_counter.NextValue();

                //指定されているCPU使用率より現在のCPU使用率が低ければ、アプリケーションの起動を試みる。
                if (wait_cpu_use_rate < m_application_data.m_setting_data.m_cpu_use_rate)
                {
                    //起動していないアプリケーションを一つ起動する。
                    foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                    {
                        //登録箇所がアプリケーションの起動箇所で、起動状態が起動する、かつ実行済みじゃない。
                        if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                            (STARTUP_STATE.VALIDITY == asi.RegisterState) &&
                            (false == asi.m_execution_completion))
                        {
                            //アプリケーションの起動。
                            RunStartup(asi);

                            //ProgressBarの値を＋１
                            progress_bar_application_startup.Value += 1;

                            //残りアプリケーション表示の更新。
                            label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : " + (int)(progress_bar_application_startup.Maximum - progress_bar_application_startup.Value);
                            // Breaking after one launch limits each tick to a single entry. The
                            // next reading, a second later, is taken after this launch.
                            break;
                        }
                    }
                }

                //終了判断。
                if (progress_bar_application_startup.Maximum <= progress_bar_application_startup.Value)
                {
                    //待ち処理を停止。
                    m_timer_startup.Stop();

                    //閉じる。
                    Close();
                }
            }
            catch
            {
                // As in the time method, an error leaves the timer running.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }
        }

        //
        // 待機方法に以前の起動アプリケーションがアイドル状態になるまで待つを使用している時に呼ばれる処理。
        //
        private void M_timer_startup_AgoProcessIdle_Tick(object sender, EventArgs e)
        {
            // Each tick launches the first pending entry and blocks the UI thread until that
            // program is ready for input. The window cannot repaint or respond during the wait,
            // and the next entry starts at most 100 ms later.
            try
            {
                //起動していないアプリケーションを一つ起動する。
                foreach (ApplicationStartupInformation asi in m_application_data.m_setting_data.m_application_startup_information)
                {
                    //登録箇所がアプリケーションの起動箇所で、起動状態が起動する、かつ実行済みじゃない。
                    if ((CommonData.m_value_ownapp_register == asi.RegisterPlace) &&
                        (STARTUP_STATE.VALIDITY == asi.RegisterState) &&
                        (false == asi.m_execution_completion))
                    {
                        //アプリケーションの起動。アイドルなるまで待つ付き。
                        RunStartup(asi, true);

                        //ProgressBarの値を＋１
                        progress_bar_application_startup.Value += 1;

                        //残りアプリケーション表示の更新。
                        label_remaining.Content = m_application_data.m_language_data.m_language_data_briviro_as.m_remaining + " : " + (int)(progress_bar_application_startup.Maximum - progress_bar_application_startup.Value);

                        //起動完了したら、一回ぬけましょう。
                        break;
                    }
                }

                //終了判断。
                if (progress_bar_application_startup.Maximum <= progress_bar_application_startup.Value)
                {
                    //待ち処理を停止。
                    m_timer_startup.Stop();

                    //閉じる。
                    Close();
                }
            }
            catch
            {
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }
        }





        //
        // アプリケーションの起動をする処理。
        //
        private void RunStartup(ApplicationStartupInformation asi, bool wait_idle = false)
        {
            // The entry is marked done before the launch, so one that fails to start is not
            // retried, and the callers still add 1 to the bar for it. The runas or open verb set
            // below takes effect through the shell launch, which Process uses by default under
            // .NET Framework.
            try
            {
                //起動完了に設定しておく
                asi.m_execution_completion = true;

                //アプリケーションを起動する準備
                using (Process process = new Process())
                {
                    //ファイル名
                    process.StartInfo.FileName = asi.FullPath;

                    //管理者として実行するか
                    if (asi.m_run_administrator)
                    {
                        //管理者として実行
                        process.StartInfo.Verb = "runas";
                    }
                    else
                    {
                        //管理者として実行以外
                        process.StartInfo.Verb = "open";
                    }

                    //実行フォルダパス
                    process.StartInfo.WorkingDirectory = asi.WorkingDirectory;

                    //引数
                    process.StartInfo.Arguments = asi.Parameter;

                    //ウィンドウ状態の設定
                    switch (asi.WindowState)
                    {
                        // Any other WindowState leaves WindowStyle at its default of Normal.
                        case FreeEcho.StartupControl.WINDOW_STATE.MAXIMIZED:
                            //最大化で開始
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                            break;

                        case FreeEcho.StartupControl.WINDOW_STATE.MINIMIZED:
                            //最小化で開始
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                            break;

                        case FreeEcho.StartupControl.WINDOW_STATE.NORMAL:
                            //通常サイズで開始
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                            break;
                    }

                    //起動
                    process.Start();

                    //アイドルになるまで待つが設定されていたら待つ。
                    if (wait_idle)
                    {
                        // WaitForInputIdle throws for a program with no graphical interface, and
                        // that error is reported below. Ending the using disposes only this
                        // Process object, not the started program.
                        process.WaitForInputIdle();
                    }
                }
            }
            catch
            {
                // Errors are shown here rather than passed up, so the calling tick or loop goes on
                // to its progress update.
                MyMessageBox.Show(m_application_data.m_language_data.m_language_data_all_place.m_confirmation, m_application_data.m_language_data.m_language_data_all_place.m_an_error_occurred, ElmenixMessageBoxButton.OK);
            }
        }
    }
}
