/*
 * Holds the fixed names the installer shares: the install and language folder names, the uninstall
 * registry key, the display name and publisher, the uninstaller and shortcut file names, and the
 * file the shortcuts target.
 */
namespace Install_BriviRo
{
  public class CommonData
  {
    public static readonly string m_install_folder_name = "Elmenix Startup Control";
    public static readonly string m_language_folder_name = "Language";
    public static readonly string m_registry_install_key_name = "BriviRo";
    public static readonly string m_application_name = "Elmenix Startup Control";
    public static readonly string m_uninstaller_file_name = "Uninstall_BriviRo.exe";
    public static readonly string m_shortcut_file_name = "Elmenix Startup Control.lnk";
    public static readonly string m_shortcut_application_file_name = "BriviRo.exe";
    public static readonly string m_publisher = "Elmenix";
  }
}
