using System;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;

namespace MCV.Controls
{
    /// <summary>
    /// Text box for dates typed against a mask such as "0000-00-00" or a date format such as
    /// "yyyy-MM-dd": digits fill the placeholders (0, 9, y, M, d, w) and the other characters of the
    /// mask are put in between. OnValueChanged tells a committed change (Enter or leaving the box).
    /// </summary>
    public class MaskTextBox : TextBox
    {
        private const string Placeholders = "09yMdw";
        private string mMask = "";
        private string mCommitted = "";

        public event EventHandler<EventArgs> OnValueChanged;

        public MaskTextBox()
        {
            PreviewTextInput += (s, e) => { if (mMask.Length > 0 && !IsDigits(e.Text)) e.Handled = true; };
            TextChanged += (s, e) => ApplyMask();
            KeyDown += (s, e) => { if (e.Key == Key.Enter) Commit(); };
            LostKeyboardFocus += (s, e) => Commit();
        }

        public string Mask
        {
            get { return mMask; }
            set
            {
                mMask = value ?? "";
                MaxLength = mMask.Length == 0 ? 0 : mMask.Length;
                ApplyMask();
            }
        }

        /// <summary>
        /// The text with the mask's characters in place; setting it shows the value as given.
        /// </summary>
        public string MaskValue
        {
            get { return Text; }
            set
            {
                Text = value ?? "";
                mCommitted = Text;
            }
        }

        private static bool IsDigits(string text)
        {
            foreach (char c in text)
            {
                if (!char.IsDigit(c)) return false;
            }
            return true;
        }

        /// <summary>
        /// Lays the typed digits over the mask: "20240115" under "0000-00-00" reads "2024-01-15".
        /// </summary>
        private void ApplyMask()
        {
            if (mMask.Length == 0 || string.IsNullOrEmpty(Text)) return;
            StringBuilder digits = new StringBuilder();
            foreach (char c in Text)
            {
                if (char.IsDigit(c)) digits.Append(c);
            }
            StringBuilder masked = new StringBuilder();
            int next = 0;
            foreach (char m in mMask)
            {
                if (next >= digits.Length) break;
                masked.Append(Placeholders.IndexOf(m) >= 0 ? digits[next++] : m);
            }
            // A full mask also gets its trailing literals (the W of "0000-00W").
            if (IsFull(masked.Length)) masked.Append(mMask.Substring(masked.Length));
            string text = masked.ToString();
            if (text != Text)
            {
                Text = text;
                CaretIndex = text.Length;
            }
        }

        private bool IsFull(int length)
        {
            for (int i = length; i < mMask.Length; i++)
            {
                if (Placeholders.IndexOf(mMask[i]) >= 0) return false;
            }
            return true;
        }

        private void Commit()
        {
            if (Text == mCommitted) return;
            mCommitted = Text;
            if (OnValueChanged != null) OnValueChanged(this, EventArgs.Empty);
        }
    }
}
