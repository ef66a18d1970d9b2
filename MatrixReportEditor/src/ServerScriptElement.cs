/*
 * A key/value item that also carries script text and an encrypted flag. Caption reads and writes
 * the inherited Value. Setting Caption or ScriptText raises OnTextPropertieChange with the
 * property name and its new value.
 */
#region using

using System;
using System.Runtime.InteropServices;

#endregion

namespace MatrixReportEditor
{
    [ComVisible(false)]
    public class ServerScriptElement : KeyValueItem
    {

        private string mScriptText = "";
        /// <summary>
        /// ScriptText stays empty and no change event is raised.
        /// </summary>
        public ServerScriptElement(string key, string value) : base(key, value) { }
        public ServerScriptElement(string key, string value, string text)
            : base(key, value)
        {
            this.ScriptText = text;
            this.Encrypted = false;
        }

        public string Caption
        {
            get { return this.Value; }
            set
            {
                this.Value = value;
                // The event reports the property as "Caption", not "Value", even though the base
                // Value holds it.
                this.NofityPropertieChanged("Caption", this.Value);
            }
        }

        public string ScriptText
        {
            get { return mScriptText; }
            set
            {
                mScriptText = value;
                this.NofityPropertieChanged("ScriptText", mScriptText);

            }
        }

        private bool mEncrypted = false;
        public bool Encrypted { get => mEncrypted; set => mEncrypted = value; }

        /// <summary>
        /// Does nothing when no handler is attached, which includes any set made during
        /// construction.
        /// </summary>
        protected void NofityPropertieChanged(string name, string value)
        {
            if (this.OnTextPropertieChange != null)
            {
                this.OnTextPropertieChange.Invoke(this, new TextPropertieChangeArgs(name, value));
            }
        }
        public event EventHandler<TextPropertieChangeArgs> OnTextPropertieChange;
    }
}
