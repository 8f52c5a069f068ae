// Stands in for the console's user: runs the --do steps of the console host on the open forms
// and answers message boxes, from a timer on the UI thread (it ticks in every modal loop).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.AdminConsole.Host
{
    public class ScriptedUser
    {
        private readonly Queue<string> _steps;
        private readonly Queue<string> _answers;
        private readonly Timer _timer = new Timer { Interval = 100 };
        private readonly int _timeoutSeconds;
        private DateTime _lastAction = DateTime.Now;
        private bool _busy;

        public ScriptedUser(IEnumerable<string> steps, IEnumerable<string> answers, int timeoutSeconds)
        {
            _steps = new Queue<string>(steps);
            _answers = new Queue<string>(answers);
            _timeoutSeconds = timeoutSeconds;
            _timer.Tick += Tick;
        }

        public bool Finished => _steps.Count == 0;

        public IEnumerable<string> RemainingSteps => _steps;

        public void Start()
        {
            _timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            if (_busy)
            {
                return;
            }
            List<Form> forms = Application.OpenForms.Cast<Form>().Where(form => form.Visible).ToList();
            Form messageBox = forms.LastOrDefault(form => form.GetType().Name == "MessageBoxForm");
            if (messageBox != null)
            {
                Answer(messageBox);
            }
            else if (_steps.Count > 0)
            {
                TryStep(forms, _steps.Peek());
            }
            if ((DateTime.Now - _lastAction).TotalSeconds > _timeoutSeconds)
            {
                // The user waits as long again for a form opened after these (the dialog itself
                // after forms of its Initialize).
                _lastAction = DateTime.Now;
                Say("Timed out; open forms: " + string.Join(", ", forms.Select(form => form.GetType().Name)));
                foreach (Form form in forms.AsEnumerable().Reverse())
                {
                    form.Close();
                }
            }
        }

        private void Answer(Form messageBox)
        {
            string text = messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(messageBox) as string;
            Say("MessageBox [" + messageBox.Text + "] " + text);
            List<Button> buttons = messageBox.Controls.OfType<Button>().ToList();
            string answer = _answers.Count > 0 ? _answers.Dequeue() : "OK";
            Button button = buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer) ?? buttons.FirstOrDefault();
            Run(messageBox, () => button?.PerformClick());
        }

        private void TryStep(List<Form> forms, string step)
        {
            int dot = step.IndexOf('.');
            string formName = step.Substring(0, dot);
            string rest = step.Substring(dot + 1);
            int equals = rest.IndexOf('=');
            string controlName = equals >= 0 ? rest.Substring(0, equals) : rest.TrimEnd('?');
            // grid[row,column] names a cell of a DataGridView.
            int bracket = controlName.IndexOf('[');
            string cellName = bracket > 0 ? controlName.Substring(bracket + 1).TrimEnd(']') : null;
            controlName = bracket > 0 ? controlName.Substring(0, bracket) : controlName;
            Form form = forms.LastOrDefault(f => f.GetType().Name == formName || f.Name == formName);
            Control control = form?.Controls.Find(controlName, true).FirstOrDefault();
            DataGridViewCell cell = cellName != null ? FindCell(control as DataGridView, cellName) : null;
            if (control == null || !control.Visible || !control.Enabled || (cellName != null && cell == null))
            {
                return;
            }
            _steps.Dequeue();
            if (cell != null && equals >= 0)
            {
                Run(form, () => TickCell(cell, bool.Parse(rest.Substring(equals + 1))));
            }
            else if (equals >= 0)
            {
                Run(form, () => Set(control, rest.Substring(equals + 1)));
            }
            else if (rest.EndsWith("?"))
            {
                Say(formName + "." + rest.TrimEnd('?') + ": " + (cell != null ? cell.EditedFormattedValue : control.Text));
                _lastAction = DateTime.Now;
            }
            else
            {
                Run(form, () => Click(control));
            }
        }

        private static void Set(Control control, string value)
        {
            switch (control)
            {
                case CheckBox checkBox: checkBox.Checked = bool.Parse(value); break;
                case RadioButton radioButton: radioButton.Checked = bool.Parse(value); break;
                case CheckedListBox list:
                    string[] items = value.Split(',');
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        bool check = items.Contains(list.Items[i].ToString());
                        if (list.GetItemChecked(i) != check)
                        {
                            // As a user's click on the item: it is ticked and selected, which
                            // raises SelectedIndexChanged (also when it was selected already).
                            list.SetItemChecked(i, check);
                            if (list.SelectedIndex == i)
                            {
                                typeof(ListBox).GetMethod("OnSelectedIndexChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
                            }
                            list.SelectedIndex = i;
                        }
                    }
                    break;
                default: control.Text = value; break;
            }
        }

        /// <summary>
        /// The cell of a grid at [row,column]: the row by its number or by the text of one of its
        /// cells, the column by its number, name or header text.
        /// </summary>
        private static DataGridViewCell FindCell(DataGridView grid, string cellName)
        {
            int comma = cellName.LastIndexOf(',');
            if (grid == null || comma < 0)
            {
                return null;
            }
            string rowName = cellName.Substring(0, comma).Trim();
            string columnName = cellName.Substring(comma + 1).Trim();
            DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c =>
                c.Index.ToString() == columnName || c.Name == columnName || c.HeaderText == columnName);
            try
            {
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r =>
                    r.Index.ToString() == rowName || r.Cells.Cast<DataGridViewCell>().Any(c => Convert.ToString(c.FormattedValue) == rowName));
                return column != null && row != null ? row.Cells[column.Index] : null;
            }
            catch (InvalidOperationException)
            {
                // The dialog changed the grid while it was read: the step waits for the next tick.
                return null;
            }
        }

        /// <summary>
        /// Ticks or clears a check box cell as a user does: a click on its box, which makes it the
        /// current cell, puts it in edit mode and raises the grid's mouse and cell click events.
        /// </summary>
        private static void TickCell(DataGridViewCell cell, bool ticked)
        {
            object value = cell.EditedFormattedValue;
            if ((value is CheckState state ? state == CheckState.Checked : value is bool isTicked && isTicked) == ticked)
            {
                return;
            }
            DataGridView grid = cell.DataGridView;
            Rectangle bounds = grid.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            if (bounds.IsEmpty)
            {
                grid.FirstDisplayedScrollingRowIndex = cell.RowIndex;
                bounds = grid.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            }
            Rectangle box = cell.ContentBounds;
            var click = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + box.X + box.Width / 2, bounds.Y + box.Y + box.Height / 2, 0);
            grid.Focus();
            foreach (string raise in new[] { "OnMouseDown", "OnClick", "OnMouseClick", "OnMouseUp" })
            {
                typeof(Control).GetMethod(raise, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { click });
            }
        }

        private static void Click(Control control)
        {
            switch (control)
            {
                case Button button: button.PerformClick(); break;
                case RadioButton radioButton: radioButton.PerformClick(); break;
                case LinkLabel link:
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links.Count > 0 ? link.Links[0] : null) });
                    break;
                default:
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
                    break;
            }
        }

        /// <summary>
        /// Runs the action after this tick: a click may open a modal form, whose loop must not run
        /// inside the timer's handler.
        /// </summary>
        private void Run(Form form, Action action)
        {
            _busy = true;
            _lastAction = DateTime.Now;
            form.BeginInvoke((Action)(() =>
            {
                _busy = false;
                action();
            }));
        }

        private void Say(string line)
        {
            Console.WriteLine(line);
        }
    }
}
