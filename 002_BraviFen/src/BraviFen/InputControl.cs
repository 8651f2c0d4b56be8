/*
 * Wraps a docked TextBox and overlays a grey hint label that shows while the text is empty. Text,
 * PasswordChar and Font pass through to the inner box, and focus given to this control is handed
 * on to it. Each change in the box is raised again as this control's own TextChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Eingabefeld, das leer seinen DefaultText grau zeigt
    /// </summary>
    public class InputControl : UserControl
    {
        private TextBox box = new TextBox();
        private Label hint = new Label();

        public InputControl()
        {
            box.BorderStyle = BorderStyle.FixedSingle;
            box.Dock = DockStyle.Fill;
            hint.ForeColor = Color.Gray;
            hint.BackColor = Color.White;
            hint.AutoSize = true;
            hint.Location = new Point(1, 1);
            // The hint sits over the start of the box, so clicking it must move focus into the box
            // itself.
            hint.Click += (s, e) => box.Focus();
            box.TextChanged += (s, e) =>
            {
                // Toggled on every change, so setting Text from code also hides or shows the hint.
                hint.Visible = box.Text.Length == 0;
                OnTextChanged(e);
            };
            box.Controls.Add(hint);
            Controls.Add(box);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public string DefaultText
        {
            get { return hint.Text; }
            set { hint.Text = value; }
        }

        public char PasswordChar
        {
            get { return box.PasswordChar; }
            set { box.PasswordChar = value; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            box.Focus();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The hint follows the box font so the grey text lines up with typed text.
            hint.Font = box.Font = Font;
        }
    }
}
