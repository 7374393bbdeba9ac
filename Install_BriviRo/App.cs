using System.Windows;

namespace Install_BriviRo
{
  /// <summary>
  /// App.xaml の相互作用ロジック
  /// </summary>
  public partial class App : Application
  {
  }
}
