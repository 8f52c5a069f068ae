// Stands in for the console's user: runs the --do steps of the console host on the open forms
// and answers message boxes, from a timer on the UI thread (it ticks in every modal loop).
using System;
using System.Collections.Generic;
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
                _timer.Stop();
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
            Form form = forms.LastOrDefault(f => f.GetType().Name == formName || f.Name == formName);
            Control control = form?.Controls.Find(controlName, true).FirstOrDefault();
            if (control == null || !control.Visible || !control.Enabled)
            {
                return;
            }
            _steps.Dequeue();
            if (equals >= 0)
            {
                Run(form, () => Set(control, rest.Substring(equals + 1)));
            }
            else if (rest.EndsWith("?"))
            {
                Say(formName + "." + controlName + ": " + control.Text);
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
