/*
 * Wraps a WPF colour so it can be edited channel by channel in a property grid, written to XML,
 * and converted to and from the drawing colour type and a text form. Only the Color element is
 * serialised; the channel and text properties are views over the same field and are excluded from
 * XML. Each setter that changes the colour raises OnValueChanged rather than PropertyChanged, and
 * an owner such as a border style listens to that event to pass the change on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace MCV.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [XmlType]
    public class ColorEx : INotifyPropertyChanged
    {

        System.Windows.Media.Color mColor;



        /// <summary>
        /// A default WPF colour has all four channels at zero, which is also the fallback used by
        /// the converting constructors below.
        /// </summary>
        public ColorEx()
        {
            mColor = new System.Windows.Media.Color();
        }

        public ColorEx(System.Windows.Media.Color color)
        {
            mColor = color;
        }

        public ColorEx(System.Drawing.Color color)
        {
            try
            {
                mColor = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            }
            catch (Exception)
            {
                mColor = new System.Windows.Media.Color();
            }
        }

        /// <summary>
        /// When the text conversion returns null, the field keeps its default all-zero value, the
        /// same result as when the conversion throws.
        /// </summary>
        public ColorEx(string color)
        {
            try
            {
                System.Windows.Media.Color? c = Common.Utility.getColorValue(color);
                if (c != null) mColor = (System.Windows.Media.Color)c;
            }
            catch (Exception)
            {
                mColor = new System.Windows.Media.Color();
            }
        }

        [Browsable(false)]
        [XmlElement]
        public System.Windows.Media.Color Color
        {
            get
            {
                return mColor;
            }
            set
            {
                mColor = value;
                NotifyOnValueChanged();
            }
        }

        [XmlIgnore]
        public Byte Alpha
        {
            get
            {
                return mColor.A;
            }
            set
            {
                // The field is a mutable struct, so assigning one channel changes the stored
                // colour in place without building a new value.
                mColor.A = value;
                NotifyOnValueChanged();
            }
        }

        [XmlIgnore]
        public Byte Red
        {
            get
            {
                return mColor.R;
            }
            set
            {
                mColor.R = value;
                NotifyOnValueChanged();
            }
        }

        [XmlIgnore]
        public Byte Green
        {
            get
            {
                return mColor.G;
            }
            set
            {
                mColor.G = value;
                NotifyOnValueChanged();
            }
        }

        [XmlIgnore]
        public Byte Blue
        {
            get
            {
                return mColor.B;
            }
            set
            {
                mColor.B = value;
                NotifyOnValueChanged();
            }
        }

        [XmlIgnore]
        public string Value
        {
            get
            {
                return MCV.Common.Utility.getColorText(mColor);
            }
            set
            {
                // Text that cannot be converted leaves the colour unchanged and raises no event,
                // so listeners are told only about real updates.
                System.Windows.Media.Color? c = Common.Utility.getColorValue(value);
                if (c != null)
                {
                    mColor = (System.Windows.Media.Color)c;
                    NotifyOnValueChanged();
                }
            }
        }

        public System.Drawing.Color getColor()
        {
            // Copies the four channels unchanged into the drawing colour type, so A=255, R=169,
            // G=169, B=169 comes back with the same ARGB.
            return System.Drawing.Color.FromArgb((int)mColor.A, (int)mColor.R, (int)mColor.G, (int)mColor.B);
        }

        public override string ToString()
        {

            return mColor.ToString();
        }


        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private void NotifyOnValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<EventArgs> OnValueChanged;

    }
}
