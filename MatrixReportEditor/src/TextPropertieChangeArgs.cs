/*
 * Event arguments carrying a name and its text, both set by the constructor and changeable
 * afterward through public setters.
 */
using System;

namespace MatrixReportEditor
{
	public class TextPropertieChangeArgs : EventArgs
	{
		private string name;

		private string text;

		public string Name
		{
			get => name;
			set => name = value;
		}

		public string Text
		{
			get => text;
			set => text = value;
		}

		public TextPropertieChangeArgs(string name, string text)
		{
			Name = name;
			Text = text;
		}
	}
}
