using System;
using System.Linq;
using System.Windows.Forms;

namespace UICommon.CustomControls
{
    /// <summary>
    /// A drop-down whose items are ticked in a list that opens under it. When the list closes the
    /// box shows the ticked items joined by ValueSeparator and DropDownClosed is raised.
    /// </summary>
    public class CheckedDropdownControl : ComboBox
    {
        private readonly CheckedListBox _list = new CheckedListBox { BorderStyle = BorderStyle.None, IntegralHeight = false };
        private readonly ToolStripDropDown _popup = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };

        public CheckedDropdownControl()
        {
            _popup.Items.Add(new ToolStripControlHost(_list) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
            _popup.Closed += (sender, e) =>
            {
                Text = string.Join(ValueSeparator ?? ", ", CheckedItems.Cast<object>());
                OnDropDownClosed(EventArgs.Empty);
            };
        }

        public bool CheckOnClick
        {
            get { return _list.CheckOnClick; }
            set { _list.CheckOnClick = value; }
        }

        /// <summary>
        /// Text put between the ticked items shown in the box; null shows ", ".
        /// </summary>
        public string ValueSeparator { get; set; }

        public CheckedListBox.CheckedItemCollection CheckedItems => _list.CheckedItems;

        /// <summary>
        /// Opens the ticking list instead of the plain drop-down; ticks of items still listed are kept.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            object[] ticked = CheckedItems.Cast<object>().ToArray();
            _list.Items.Clear();
            foreach (object item in Items)
            {
                _list.Items.Add(item, ticked.Contains(item));
            }

            int rows = Math.Max(1, Math.Min(Items.Count, MaxDropDownItems));
            _list.Size = new System.Drawing.Size(Math.Max(Width, DropDownWidth), rows * _list.ItemHeight + 4);
            _popup.Size = _list.Size;
            ((ToolStripControlHost)_popup.Items[0]).Size = _list.Size;
            _popup.Show(this, 0, Height);
        }
    }
}
