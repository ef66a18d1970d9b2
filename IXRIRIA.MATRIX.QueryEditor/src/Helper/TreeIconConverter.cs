/*
 * A one-way WPF value converter that picks a tree-node icon for each enSchemaObjectType value and
 * renders the resource bitmap through ImageConverter.BitmapToImageSource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;
using IXRIRIA.MATRIX.QueryEditor.Properties;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
	public class TreeIconConverter : IValueConverter
	{
		public object Convert(object o, Type type, object parameter, CultureInfo culture)
		{
			ImageSource imageSource = null;

			// o must be a boxed enSchemaObjectType; any value without a case returns null, so the
			// node shows no icon.
			switch ((enSchemaObjectType)o)
			{
				case enSchemaObjectType.DATABASE:
					imageSource = ImageConverter.BitmapToImageSource(Resources.db_16);
					break;
				case enSchemaObjectType.SCHEMA:
					imageSource = ImageConverter.BitmapToImageSource(Resources.schema_16);
					break;
				case enSchemaObjectType.FOLDER:
					imageSource = ImageConverter.BitmapToImageSource(Resources.folder_16);
					break;
				case enSchemaObjectType.TABLE:
					imageSource = ImageConverter.BitmapToImageSource(Resources.table_16);
					break;
				case enSchemaObjectType.EXTENDTABLE:
					imageSource = ImageConverter.BitmapToImageSource(Resources.extend_table_16);
					break;
				case enSchemaObjectType.VIEW:
					imageSource = ImageConverter.BitmapToImageSource(Resources.view_16);
					break;
				case enSchemaObjectType.MATERIALIZEDVIEW:
					imageSource = ImageConverter.BitmapToImageSource(Resources.materialized_view_16);
					break;
				case enSchemaObjectType.SYNONYM:
				// Ordinary and public synonyms share one icon.
				case enSchemaObjectType.PUBLICSYNONYM:
					imageSource = ImageConverter.BitmapToImageSource(Resources.synonym_16);
					break;
				case enSchemaObjectType.ATTRIBUTE:
					imageSource = ImageConverter.BitmapToImageSource(Resources.attribute_16);
					break;
				// ATTRIBUTE_PK gets its own bitmap, separate from the one for ATTRIBUTE.
				case enSchemaObjectType.ATTRIBUTE_PK:
					imageSource = ImageConverter.BitmapToImageSource(Resources.pk_attribute_16);
					break;
				// NONE maps to the loading_16 bitmap rather than to no icon.
				case enSchemaObjectType.NONE:
					imageSource = ImageConverter.BitmapToImageSource(Resources.loading_16);
					break;
			}

			return imageSource;
		}

		/// <summary>
		/// Icons cannot be mapped back, so a two-way binding throws NotSupportedException.
		/// </summary>
		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
