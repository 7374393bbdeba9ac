using BriviRo.SourceFile;
using System.Windows;

namespace ElviNo
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
    }
}
