// Stand-in for Syncfusion's SfPicker for Xamarin.Forms (not served here): only the members that the
// app sets and reads. Its columns are the collections in ItemsSource; the device shows them.
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode
    {
        Default,
        Dialog
    }

    public class SfPicker : View
    {
        public string HeaderText { get; set; }
        public Color HeaderBackgroundColor { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color SelectedItemTextColor { get; set; }
        public Color UnSelectedItemTextColor { get; set; }
        public object ItemsSource { get; set; }
        public object ColumnHeaderText { get; set; }
        public bool ShowColumnHeader { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; }
        public double PickerWidth { get; set; }
        public PickerMode PickerMode { get; set; }
        public object SelectedItem { get; set; }
        public int SelectedIndex { get; set; }
        public bool IsOpen { get; set; }
    }
}
