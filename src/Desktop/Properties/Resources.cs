using System.Drawing;

namespace Simple_ToDo.Desktop.Properties
{
    /// <summary>
    /// Resources carried in the program
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Get the tray icon
        /// </summary>
        internal static Icon checkIcon
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources), "checkIcon.ico")); }
        }
    }
}
