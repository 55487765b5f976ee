// Stand-in for the DateTimePicker of the WPFToolkit.Extended assembly, which no package served here
// holds. Only the member that the main window calls is written; WPF's own DatePicker picks the date.
using System;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// A date picker whose picked date is read and set through Value
    /// </summary>
    public class DateTimePicker : DatePicker
    {
        /// <summary>
        /// Get and set the picked date, null when none is picked
        /// </summary>
        public DateTime? Value { get { return SelectedDate; } set { SelectedDate = value; } }
    }
}
