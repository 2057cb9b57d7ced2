/*
 * Form that asks until when to borrow, with a date-time picker that starts one day from now and OK
 * and Cancel buttons that close it with their DialogResult. After it closes, the caller reads the
 * chosen moment from BorrowUntil.
 */
using System;
using System.Windows.Forms;

namespace Common.Licensing.Forms
{
    /// <summary>
    /// Asks until when the licences are borrowed; OK closes it with DialogResult.OK.
    /// </summary>
    internal class BorrowTimeDialog : Form
    {
        private readonly DateTimePicker _dateTimePicker;

        public DateTime BorrowUntil
        {
            get
            {
                return _dateTimePicker.Value;
            }
        }

        public BorrowTimeDialog()
        {
            // The picker's default Long format shows only the date, so the time part of Value
            // stays the current time of day, one day ahead.
            _dateTimePicker = new DateTimePicker { Left = 12, Top = 12, Width = 260, Value = DateTime.Now.AddDays(1) };
            // Because the buttons carry a DialogResult, a click closes a dialog shown with
            // ShowDialog and returns that result.
            Button okButton = new Button { Text = "OK", Left = 116, Top = 48, DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Cancel", Left = 197, Top = 48, DialogResult = DialogResult.Cancel };

            Text = "Borrow until";
            ClientSize = new System.Drawing.Size(284, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // Enter clicks OK and Escape clicks Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { _dateTimePicker, okButton, cancelButton });
        }
    }
}
