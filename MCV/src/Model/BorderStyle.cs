/*
 * Holds a border thickness and colour as an XML-serialisable setting that reports changes through
 * INotifyPropertyChanged. A thickness change notifies directly. A colour change arrives either by
 * replacing the ColorEx instance or by editing the current one, whose OnValueChanged event is
 * relayed as a "Color" change. BorderColor is the property-grid face of the same field and routes
 * every assignment through Color, so the handler follows whichever instance is current.
 */
using System;
using System.Windows;
using System.ComponentModel;
using MCV.Common;
using MCV.Model.Converter;
using System.Xml.Serialization;

namespace MCV.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [XmlType]
    public class BorderStyle : System.ComponentModel.INotifyPropertyChanged
    {
        Thickness mBorder;

        ColorEx mColor;

        /// <summary>
        /// Starts with zero thickness on every side and a dark grey colour stored straight into the
        /// field, so no handler is attached to this first instance until Color is assigned.
        /// </summary>
        public BorderStyle()
        {
            mBorder = new Thickness(0);
            mColor = new ColorEx(System.Drawing.Color.DarkGray);
        }

        [Category("Design")]
        [XmlElement]
        public System.Windows.Thickness Border
        {
            get
            {
                return mBorder;
            }
            set
            {
                mBorder = value;
                NotifyPropertyChanged("Border");
            }
        }

        [Browsable(false)]
        [XmlElement]
        public ColorEx Color
        {
            get
            {
                return mColor;
            }
            set
            {
                // Detaching from the outgoing instance first stops edits to a colour no longer
                // held here from raising "Color"; assigning null leaves no handler attached and
                // raises no notification.
                if (mColor != null)
                {
                    mColor.OnValueChanged -= new EventHandler<EventArgs>(Color_OnValueChanged);
                }
                mColor = value;
                if (mColor != null)
                {
                    NotifyPropertyChanged("Color");
                    mColor.OnValueChanged += new EventHandler<EventArgs>(Color_OnValueChanged);
                }
            }
        }

        [Category("Design")]
        [DefaultValue(typeof(System.Drawing.Color), "White")]
        [Description(LocalizedString.ModelDescription_BorderStyle_Color)]
        [Editor(typeof(ColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public object BorderColor
        {
            get
            {
                return mColor;
            }
            set
            {
                // Null and any value that is not a ColorEx become a new all-zero ColorEx, so this
                // path never leaves Color null.
                try
                {
                    if (value == null)
                    {
                        Color = new ColorEx();
                    }
                    else if (value is ColorEx)
                    {
                        Color = value as ColorEx;
                    }
                    else
                    {
                        Color = new ColorEx();
                    }
                }
                catch
                {
                    Color = new ColorEx();
                }
            }
        }

        void Color_OnValueChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Color");
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", Border, Color);
        }

        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
