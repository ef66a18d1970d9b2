/*
 * Base model for input-style controls that stores the addresses of an init cell and a linked cell,
 * with input styling as defaults. Subclasses supply the cell value exchange (set init value, set
 * and get linked value) and the ReadOnly state. BindPropertyCollection fills both addresses from a
 * key/value property set after the base binding.
 */
using System.ComponentModel;
using MCV.Model;
using MCV.MATRIX;
using System.Xml.Serialization;
using MCV.Collection;
using MCV.Model.Converter;

namespace MCV.Controls
{
    [XmlType]
    public abstract class BaseInputControlModel : BaseStyleControlModel, IInitCellSupport, ILinkedCellSupport
    {
        private string mInitCell;
        private string mLinkedCell;

        public abstract void setInitCellValue(string value);

        public abstract void setLinkedCellValue(string value);

        public abstract string getLinkedCellValue();

        [XmlIgnore]
        public abstract bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// The parameterless constructor sets the default size, black font, middle-left alignment
        /// and 1-pixel dark gray border; the (ws, ctl) constructor only delegates to the base and
        /// applies none of these.
        /// </summary>
        public BaseInputControlModel()
        {
            Width = 80;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;
            FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
            ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            BorderStyle.Border = new System.Windows.Thickness(1);
            BorderStyle.Color = new ColorEx(System.Windows.Media.Colors.DarkGray);
        }
        public BaseInputControlModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
          
        }

        /// <summary>
        /// Stored as an XML attribute; the setter only records the address and does not read any
        /// cell.
        /// </summary>
        [Category("Basic"), Editor(typeof(ExcelInitCellAddressEditor), typeof(System.Drawing.Design.UITypeEditor)), XmlAttribute]
        public string InitCell
        {
            get
            {
                return mInitCell;
            }
            set
            {
                mInitCell = value;
            }
        }
        [Category("Basic"), Editor(typeof(ExcelLinkedCellAddressEditor), typeof(System.Drawing.Design.UITypeEditor)), XmlAttribute]
        public string LinkedCell
        {
            get
            {
                return mLinkedCell;
            }
            set
            {
                mLinkedCell = value;
            }
        }
        /// <summary>
        /// Missing keys bind as empty strings. A fully transparent background (alpha 0) is replaced
        /// with white after binding, so input fields never render see-through.
        /// </summary>
        public override void BindPropertyCollection(KeyValueCollection props, MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props);
            InitCell = props.getValue("InitCell", "");
            LinkedCell = props.getValue("LinkedCell", "");
            if (BackColor.Alpha == 0)
            {
                BackColor = new ColorEx(System.Windows.Media.Colors.White);
            }
            
        }
    }
}
