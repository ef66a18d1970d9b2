/*
 * Displays model text in a Border whose only child is a TextBlock centered both ways. Text and
 * alignment properties forward to that TextBlock. setFontStyle and getFontStyle convert between a
 * FontStyleEx and the block's font, weight, decorations and brush. UnderLine and StrikeLine keep
 * the decoration flags, so getFontStyle can report them without inspecting the decoration
 * collection.
 */
using MCV.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MCV.Controls
{
	public class LabelControl : Border, IBaseControl
	{
		#region Member Variables
		TextBlock mBlock;
		LabelControlModel mModel;
		#endregion

		#region Constructor
		public LabelControl() : base()
		{
			mBlock = new TextBlock();
			mBlock.HorizontalAlignment = HorizontalAlignment.Center;
			mBlock.VerticalAlignment = VerticalAlignment.Center;
			this.Child = mBlock;
		}

		public LabelControl(BaseControlModel model) : this()
		{
			// A model of another type leaves Model null.
			if (model != null && model is LabelControlModel)
			{
				mModel = model as LabelControlModel;
			}
		}
		#endregion

		#region Public Methods
		public string Text
		{
			get
			{
				return mBlock.Text;
			}
			set
			{
				// Null becomes an empty string.
				mBlock.Text = value == null ? "" : value;
			}
		}

		public HorizontalAlignment TextHorizontalAlignment
		{
			get
			{
				return mBlock.HorizontalAlignment;
			}
			set
			{
				mBlock.HorizontalAlignment = value;
			}
		}

		public VerticalAlignment TextVerticalAlignment
		{
			get
			{
				return mBlock.VerticalAlignment;
			}
			set { mBlock.VerticalAlignment = value;
			}
		}

		public bool UnderLine
		{
			get;
			set;
		}

		public bool StrikeLine
		{
			get;
			set;
		}

		/// <summary>
		/// FontStyle를 읽어들이는 함수
		/// </summary>
		/// <param name="style"></param>
		public void setFontStyle(FontStyleEx style)
		{
			// A null style changes nothing.
			if (style != null)
			{
				mBlock.FontWeight = style.FontWeight;
				mBlock.FontFamily = style.FontFamily;
				mBlock.FontSize = style.FontSize;
				mBlock.FontStyle = style.FontStyle;
				// Bold overrides the weight copied from the style.
				if (style.Bold)
					mBlock.FontWeight = FontWeights.Bold;

				// A fresh collection on each call replaces any earlier decorations, so clearing
				// both flags removes them.
				TextDecorationCollection collection = new TextDecorationCollection();
				if (style.StrikeLine)
					collection.Add(TextDecorations.Strikethrough);
				if (style.UnderLine)
					collection.Add(TextDecorations.Underline);
				UnderLine = style.UnderLine;
				StrikeLine = style.StrikeLine;
				mBlock.TextDecorations = collection;
				mBlock.Foreground = new SolidColorBrush(style.Color.Color);
			}
		}

		/// <summary>
		/// FontStyle를 가져오는 함수
		/// </summary>
		/// <returns></returns>
		public FontStyleEx getFontStyle()
		{
			FontStyleEx style = new FontStyleEx();

			// Other brush types leave the style's default color.
			if (mBlock.Foreground is SolidColorBrush)
			{
				style.Color = new ColorEx((mBlock.Foreground as SolidColorBrush).Color);
			}

			// Only exactly Bold counts; heavier weights such as Black read as not bold.
			style.Bold = mBlock.FontWeight == FontWeights.Bold;
			style.FontName = mBlock.FontFamily.Source;
			style.FontSize = mBlock.FontSize;
			style.Italic = mBlock.FontStyle == FontStyles.Italic;
			style.UnderLine = UnderLine;
			style.StrikeLine = StrikeLine;
			return style;
		}

		public BaseControlModel Model
		{
			get
			{
				return mModel;
			}
		}

		public void Release()
		{
			// After this, Text, the alignment properties and the font methods can no longer be
			// used, since mBlock is null.
			this.Child = null;
			mBlock = null;
			mModel = null;
		}
		#endregion
	}
}
