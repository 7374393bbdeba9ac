/*
 * Runs in one of two modes, chosen by how many command-line arguments there are. On a first launch
 * the window shows the settings grid, and Install starts this same executable again with the
 * chosen language, path, portable flag and two shortcut flags, elevated unless portable, then
 * closes. When started with exactly those arguments, the constructor restores the choices and
 * shows the progress grid. After Loaded, a one-shot timer calls RunInstall, which snapshots the
 * choices into fields, writes embedded resources to disk on a worker task, registers uninstall
 * data unless portable, and creates shortcuts. The result picks the end-screen text.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Win32;
using System.Windows.Threading;
using IWshRuntimeLibrary;


namespace Install_BriviRo
{
  /// <summary>
  /// MainWindow.xaml の相互作用ロジック
  /// </summary>
  public partial class MainWindow : Window
  {
    /// <summary>
    /// Snapshots of the checkbox states taken in RunInstall, so the worker task reads plain fields
    /// rather than WPF controls, which belong to the UI thread.
    /// </summary>
    private bool m_portable;
    private bool m_create_desktop_shortcut;
    private bool m_create_start_menu_shortcut;

    /// <summary>
    /// Parent folder chosen by the user; every path appends a backslash and
    /// CommonData.m_install_folder_name to it.
    /// </summary>
    private string m_install_path = "";

    /// <summary>
    /// Created only in the started-with-arguments mode, in MainWindow_Loaded.
    /// </summary>
    private DispatcherTimer m_wait_install_timer;

    /// <summary>
    /// GetCommandLineArgs puts the executable path at index 0, so the five values
    /// Button_install_Click passes make six; any other count is treated as a first launch.
    /// </summary>
    const int m_command_line_length = 6;

    public MainWindow()
    {
      try
      {
        InitializeComponent();

        if ( Environment.GetCommandLineArgs().Length == m_command_line_length )
        {
          string[] start_args = Environment.GetCommandLineArgs();

          grid_setting.Visibility = Visibility.Hidden;
          grid_install.Visibility = Visibility.Visible;
          grid_end_install.Visibility = Visibility.Hidden;

          // Index 1 is the combo item text passed on the command line; if no item matches, the
          // selection set in XAML stays.
          foreach ( ComboBoxItem item in comboBox_language.Items )
          {
            if ( ( (string) item.Content ) == start_args[1] )
            {
              comboBox_language.SelectedItem = item;
              break;
            }
          }

          textBox_install_path.Text = start_args[2];
          // Boolean.Parse accepts the "True"/"False" text that the bool values produce when
          // concatenated; other text throws and lands in the catch below.
          checkBox_portable.IsChecked = Boolean.Parse( start_args[3] );
          checkBox_create_desktop_shortcut.IsChecked = Boolean.Parse( start_args[4] );
          checkBox_create_start_menu_shortcut.IsChecked = Boolean.Parse( start_args[5] );

          button_install.Focus();
        }
        else
        {
          grid_setting.Visibility = Visibility.Visible;
          grid_install.Visibility = Visibility.Hidden;
          grid_end_install.Visibility = Visibility.Hidden;

          // Picks the first item whose text occurs in the culture's native name, e.g. a native
          // name of "日本語 (日本)" contains "日本語".
          foreach ( ComboBoxItem item in comboBox_language.Items )
          {
            if ( CultureInfo.CurrentCulture.NativeName.Contains( (string) item.Content ) )
            {
              comboBox_language.SelectedItem = item;
              break;
            }
          }

          textBox_install_path.Text = Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles );
        }

        // Applied explicitly because the SelectionChanged handler is attached only afterwards, so
        // setting SelectedItem above did not trigger it.
        ChangeLanguage();
        
        comboBox_language.SelectionChanged += ComboBox_language_SelectionChanged;
        button_install_path.Click += Button_install_path_Click;
        checkBox_portable.Checked += CheckBox_portable_Checked;
        checkBox_portable.Unchecked += CheckBox_portable_Unchecked;
        button_install.Click += Button_install_Click;
        button_cancel.Click += Button_cancel_Click;
        button_close.Click += Button_close_Click;

        // Starting the install waits for Loaded so the window exists before the timer runs.
        this.Loaded += MainWindow_Loaded;
      }
      catch
      {
        MessageBox.Show( (string) this.Resources["language_fail_initialization"], (string) this.Resources["language_check"] );
      }
    }

    private void MainWindow_Loaded( object sender, RoutedEventArgs e )
    {
      try
      {
        // インストール待機
        if ( Environment.GetCommandLineArgs().Length == m_command_line_length )
        {
          // The one-second delay gives the progress grid time to render before RunInstall blocks
          // the UI thread on the worker task.
          m_wait_install_timer = new DispatcherTimer();
          m_wait_install_timer.Interval = new TimeSpan( 0, 0, 1 );
          m_wait_install_timer.Tick += M_wait_install_timer_Tick;
          m_wait_install_timer.Start();
        }
      }
      catch
      {
        MessageBox.Show( (string) this.Resources["language_error"], (string) this.Resources["language_check"] );
      }
    }

    private void M_wait_install_timer_Tick( object sender, EventArgs e )
    {
      try
      {
        // Stopped first so the install runs once; a running timer would tick again every second.
        m_wait_install_timer.Stop();
        RunInstall();
      }
      catch
      {
      }
    }

    private void ComboBox_language_SelectionChanged( object sender, SelectionChangedEventArgs e )
    {
      try
      {
        ChangeLanguage();
      }
      catch
      {
      }
    }

    private void ChangeLanguage()
    {
      try
      {
        string file_path = @"../Language/";
        ResourceDictionary language_resource = new ResourceDictionary();

        // The file name is the combo item text plus ".xaml", e.g. "English" gives
        // "../Language/English.xaml".
        file_path = file_path + (string) ( (ComboBoxItem) comboBox_language.SelectedItem ).Content + ".xaml";

        language_resource.Source = new Uri( file_path, UriKind.Relative );
        // Overwrites slot 1, so the window's XAML must declare at least two merged dictionaries;
        // otherwise the indexer throws and the error box appears.
        this.Resources.MergedDictionaries[1] = language_resource;
      }
      catch
      {
        MessageBox.Show( (string) this.Resources["language_error"], (string) this.Resources["language_check"] );
      }
    }

    private void Button_install_path_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        using ( System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog() )
        {
          if ( dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
          {
            textBox_install_path.Text = dialog.SelectedPath;
          }
        }
      }
      catch
      {
        MessageBox.Show( (string) this.Resources["language_error"], (string) this.Resources["language_check"] );
      }
    }

    private void CheckBox_portable_Checked( object sender, RoutedEventArgs e )
    {
      try
      {
        // Switching to portable points the path at the desktop, and unchecking resets it to
        // Program Files, replacing whatever was typed.
        textBox_install_path.Text = Environment.GetFolderPath( Environment.SpecialFolder.Desktop );
      }
      catch
      {
      }
    }

    private void CheckBox_portable_Unchecked( object sender, RoutedEventArgs e )
    {
      try
      {
        textBox_install_path.Text = Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles );
      }
      catch
      {
      }
    }

    private void Button_install_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        using ( var process = new Process() )
        {
          // Index 0 is this executable, so the installer starts itself in the second mode.
          process.StartInfo.FileName = System.IO.Path.GetFullPath( Environment.GetCommandLineArgs()[0] );

          if ( false == checkBox_portable.IsChecked )
          {
            // "runas" requests elevation, needed for Program Files, HKLM and the all-users
            // shortcut folders; portable mode uses "open" and stays unelevated. If the user
            // declines the elevation prompt, Start throws and the error box is shown while the
            // window stays open.
            process.StartInfo.Verb = "runas";
          }
          else
          {
            process.StartInfo.Verb = "open";
          }

          process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
          // Produces e.g. English "C:\Program Files" False True True. The path is quoted so spaces
          // keep it one argument. Trailing backslashes are trimmed because a backslash before the
          // closing quote would escape it; "C:\" becomes "C:", and the later "\" join restores it.
          process.StartInfo.Arguments = ( (ComboBoxItem) comboBox_language.SelectedItem ).Content + " \"" + textBox_install_path.Text.TrimEnd( '\\' ) + "\" " + checkBox_portable.IsChecked + " " + checkBox_create_desktop_shortcut.IsChecked + " " + checkBox_create_start_menu_shortcut.IsChecked;

          process.Start();
        }

        // This window closes once the second process is started; that process does the install.
        Close();
      }
      catch
      {
        MessageBox.Show( (string) this.Resources["language_error"], (string) this.Resources["language_check"] );
      }
    }

    private void Button_cancel_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        if ( MessageBoxResult.Yes == MessageBox.Show( (string) this.Resources["language_check_cancel_install"], (string) this.Resources["language_check"], MessageBoxButton.YesNo ) )
        {
          Close();
        }
      }
      catch
      {
      }
    }

    private void Button_close_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        Close();
      }
      catch
      {
      }
    }

    private void RunInstall()
    {
      try
      {
        bool result_install = false;

        try
        {
          // Read here on the UI thread because the task below must not touch controls; a null
          // IsChecked makes the casts throw and counts as failure.
          m_install_path = textBox_install_path.Text;
          m_portable = (bool) checkBox_portable.IsChecked;
          m_create_desktop_shortcut = (bool) checkBox_create_desktop_shortcut.IsChecked;
          m_create_start_menu_shortcut = (bool) checkBox_create_start_menu_shortcut.IsChecked;

          // Result blocks the UI thread until the task ends; an exception inside the task surfaces
          // as an AggregateException, caught below.
          result_install = Task.Run( () =>
          {
            DeleteNeedlessFilePreviousVersion();

            // The assignment makes a folder or file failure skip registration and shortcuts and
            // leave false.
            if ( result_install = CreateInstallPlace() )
            {
              if ( false == m_portable )
              {
                // Registration overwrites the result, and the shortcut result is ANDed in. Files
                // written, registry ok and shortcut failed gives false.
                result_install = RegisterInstallInformation();
              }

              // ショートカットを作れなかった時も失敗と表示する
              result_install &= CreateShortcutFile();
            }

            return result_install;
          } ).Result;
        }
        catch
        {
          result_install = false;
        }

        try
        {
          if ( false == result_install )
          {
            // Only failure replaces the label text; success keeps the text the label already has.
            label_end_install.Content = (string) this.Resources["language_fail_install"];
          }

          grid_install.Visibility = Visibility.Hidden;
          grid_end_install.Visibility = Visibility.Visible;
          button_close.Focus();
        }
        catch
        {
          // 処理しない
        }
      }
      catch
      {
        // 処理しない
      }
    }

    /// <summary>
    /// Existing files are overwritten. A failure part-way leaves the files already written in place
    /// and returns false.
    /// </summary>
    private bool CreateInstallPlace()
    {
      bool result_process = false;

      try
      {
        // フォルダ作成
        Directory.CreateDirectory( m_install_path + "\\" + CommonData.m_install_folder_name );
        Directory.CreateDirectory( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name );

        // ファイル作成
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + @"EvbeRixStartupControl.dll", Properties.Resources.EvbeRixStartupControl );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + @"EvbeRixUpdateCheck.dll", Properties.Resources.EvbeRixUpdateCheck );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + @"BriviRo.exe", Properties.Resources.BriviRo );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + @"ElviNo.exe", Properties.Resources.ElviNo );

        if ( false == m_portable )
        {
          // The uninstaller is written only for a registered install, since a portable one has no
          // uninstall entry pointing at it.
          System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + @"Uninstall_BriviRo.exe", Properties.Resources.Uninstall_BriviRo );
        }

        // WriteAllText writes UTF-8 without a byte order mark.
        System.IO.File.WriteAllText( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + @"Readme.txt", Properties.Resources.Readme );

        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"Deutsch.lang", Properties.Resources.Deutsch );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"English.lang", Properties.Resources.English );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"français.lang", Properties.Resources.français );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"italiano.lang", Properties.Resources.italiano );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"norsk.lang", Properties.Resources.norsk );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"日本語.lang", Properties.Resources.日本語 );
        System.IO.File.WriteAllBytes( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_language_folder_name + "\\" + @"한국어.lang", Properties.Resources.한국어 );

        result_process = true;
      }
      catch
      {
        // 処理しない
      }
     
      return result_process;
    }

    /// <summary>
    /// Returns true when neither shortcut is requested. Portable mode uses the current user's
    /// desktop and Start menu folders; a registered install uses the all-users folders.
    /// </summary>
    private bool CreateShortcutFile()
    {
      bool result_process = false;

      try
      {
        WshShell shell = null;
        IWshShortcut shortcut = null;

        if ( m_create_desktop_shortcut )
        {
          shell = new WshShell();

          if ( m_portable )
          {
            shortcut = (IWshShortcut) shell.CreateShortcut( Environment.GetFolderPath( Environment.SpecialFolder.DesktopDirectory ) + "\\" + CommonData.m_shortcut_file_name );
          }
          else
          {
            shortcut = (IWshShortcut) shell.CreateShortcut( Environment.GetFolderPath( Environment.SpecialFolder.CommonDesktopDirectory ) + "\\" + CommonData.m_shortcut_file_name );
          }

          shortcut.TargetPath = m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_shortcut_application_file_name;
          // WSH window style 1 opens the target in a normal window.
          shortcut.WindowStyle = 1;
          shortcut.Save();

          // Both COM objects are released so the next block can create fresh ones.
          Marshal.FinalReleaseComObject( shortcut );
          Marshal.FinalReleaseComObject( shell );
        }

        if ( m_create_start_menu_shortcut )
        {
          shell = new WshShell();

          if ( m_portable )
          {
            shortcut = (IWshShortcut) shell.CreateShortcut( Environment.GetFolderPath( Environment.SpecialFolder.Programs ) + "\\" + CommonData.m_shortcut_file_name );
          }
          else
          {
            shortcut = (IWshShortcut) shell.CreateShortcut( Environment.GetFolderPath( Environment.SpecialFolder.CommonPrograms ) + "\\" + CommonData.m_shortcut_file_name );
          }

          shortcut.TargetPath = m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_shortcut_application_file_name;
          shortcut.WindowStyle = 1;
          shortcut.Save();

          Marshal.FinalReleaseComObject( shortcut );
          Marshal.FinalReleaseComObject( shell );
        }

        result_process = true;
      }
      catch
      {
        // 処理しない
      }

      return result_process;
    }

    /// <summary>
    /// Writes the entry under HKLM's Uninstall key that Programs and Features reads, which needs
    /// the elevated process.
    /// </summary>
    private bool RegisterInstallInformation()
    {
      bool result_process = false;

      try
      {
        using ( RegistryKey main_registry_key = Registry.LocalMachine.CreateSubKey( @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + CommonData.m_registry_install_key_name ) )
        {
          ulong directory_size = 0;

          // Reads the version from the executable just written, so this must run after
          // CreateInstallPlace.
          FileVersionInfo version_info = FileVersionInfo.GetVersionInfo( m_install_path + "\\" + CommonData.m_install_folder_name + "\\BriviRo.exe" );

          main_registry_key.SetValue( "DisplayIcon", m_install_path + "\\" + CommonData.m_install_folder_name + "\\BriviRo.exe", RegistryValueKind.String );
          main_registry_key.SetValue( "DisplayName", CommonData.m_application_name, RegistryValueKind.String );  // アプリケーション名（ここで指定した物が「プログラムと機能」に表示）
          main_registry_key.SetValue( "InstallLocation", m_install_path + "\\" + CommonData.m_install_folder_name, RegistryValueKind.String );
          main_registry_key.SetValue( "Publisher", CommonData.m_publisher, RegistryValueKind.String );
          // Integer division to kilobytes, e.g. 3,145,728 bytes gives 3072; the registry value
          // stores this as a DWORD.
          directory_size = GetDirectorySize( new DirectoryInfo( m_install_path + "\\" + CommonData.m_install_folder_name ) ) / 1024; // キロバイトに修正
          main_registry_key.SetValue( "EstimatedSize", directory_size, RegistryValueKind.DWord ); // フォルダサイズ 
          // A value of 1 hides the Change option for this entry.
          main_registry_key.SetValue( "NoModify", 1, RegistryValueKind.DWord );   // 変更なし
          main_registry_key.SetValue( "UninstallString", m_install_path + "\\" + CommonData.m_install_folder_name + "\\" + CommonData.m_uninstaller_file_name, RegistryValueKind.String );   // アンインストーラ
          main_registry_key.SetValue( "DisplayVersion", version_info.ProductVersion, RegistryValueKind.String ); // バージョン

          main_registry_key.Close();

          result_process = true;
        }
      }
      catch
      {
        // 処理しない
      }
      return result_process;
    }

    /// <summary>
    /// Sums file lengths recursively. If listing fails at one level, that level returns what it had
    /// summed so far, and the parent still adds it.
    /// </summary>
    private ulong GetDirectorySize(System.IO.DirectoryInfo directory_info)
    {
      ulong length = 0;

      try
      {
        foreach ( System.IO.FileInfo file_info in directory_info.GetFiles() )
        {
          length += (ulong) file_info.Length;
        }

        foreach ( System.IO.DirectoryInfo subdir_info in directory_info.GetDirectories() )
        {
          length += GetDirectorySize( subdir_info );
        }
      }
      catch
      {
        // 処理しない
      }
      
      return length;
    }

    /// <summary>
    /// Removes named leftovers of an older install from the install folder; with both arrays empty,
    /// neither loop runs.
    /// </summary>
    private void DeleteNeedlessFilePreviousVersion()
    {
      try
      {
        if ( Directory.Exists( m_install_path + "\\" + CommonData.m_install_folder_name ) )
        {
          string[] delete_folder_name_array = { };
          string[] delete_file_name_array = { };

          bool delete_flag = false;
          if ( 0 != delete_folder_name_array.Length )
          {
            // A folder matches only when its last path segment equals a listed name exactly, using
            // ordinal, case-sensitive comparison.
            foreach ( string delete_folder_path in Directory.GetDirectories( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" ) )
            {
              delete_flag = false;

              foreach ( string delete_folder_name in delete_folder_name_array )
              {
                if ( delete_folder_name == System.IO.Path.GetFileName( delete_folder_path ) )
                {
                  delete_flag = true;
                  break;
                }
              }

              if ( delete_flag )
              {
                try
                {
                  // Each delete is wrapped separately so one locked item does not stop the rest.
                  Directory.Delete( delete_folder_path, true );
                }
                catch
                {
                  // 処理しない
                }
              }
            }
          }

          if ( 0 != delete_file_name_array.Length )
          {
            // GetDirectoryName of a path ending in a backslash returns that folder itself, so only
            // files directly in the install folder are checked.
            foreach ( string delete_file_path in Directory.GetFiles( System.IO.Path.GetDirectoryName( m_install_path + "\\" + CommonData.m_install_folder_name + "\\" ) ) )
            {
              delete_flag = false;

              foreach ( string delete_file_name in delete_file_name_array )
              {
                if ( delete_file_name == System.IO.Path.GetFileName( delete_file_path ) )
                {
                  delete_flag = true;
                  break;
                }
              }

              if ( delete_flag )
              {
                try
                {
                  System.IO.File.Delete( delete_file_path );
                }
                catch
                {
                  // 処理しない
                }
              }
            }
          }
        }
      }
      catch
      {
        // 処理しない
      }
    }
  }
}
