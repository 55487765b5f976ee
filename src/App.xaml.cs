using System.Windows;

namespace Simple_ToDo
{
    public partial class App : Application
    {
    }
}
