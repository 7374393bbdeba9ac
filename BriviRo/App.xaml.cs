using System.Windows;

namespace BriviRo
{
    public partial class App : Application
    {
    }
}
