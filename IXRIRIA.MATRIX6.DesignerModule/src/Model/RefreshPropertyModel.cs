/*
 * Holds one item's refresh settings: an activation flag, several script or macro strings and a
 * password. It can be saved by data-contract serialization or written to and read back from a
 * single XML element's attributes. Only OnRefresh raises a change notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [DataContract]
    public class RefreshPropertyModel : INotifyPropertyChanged
    {
        private string _onRefresh;
        [DataMember]
        public bool IsActivateRefresh { get; set; }
        [DataMember]
        public string OnActivate { get; set; }
        [DataMember]
        public string OnRefresh
        {
            get
            {
                return _onRefresh;
            }
            set
            {
                _onRefresh = value;
                // Only this property notifies listeners; changes to the other properties raise no
                // event.
                RaisePropertyChanged("OnRefresh");
            }
        }
        [DataMember]
        public string BeforeMacro { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string AfterMacro { get; set; }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Any exception thrown by a handler is caught and discarded, so a failing subscriber
        /// cannot break the setter that raised the event.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch { }
        }

        public RefreshPropertyModel()
        {
        }

        /// <summary>
        /// Writes one empty element whose attributes hold every value. The flag is written as
        /// "True" or "False", which Convert.ToBoolean parses back in Deserialize.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("RefreshProperty");
            writer.WriteAttributeString("IsActivateRefresh", IsActivateRefresh.ToString());
            writer.WriteAttributeString("OnActivate", OnActivate);
            writer.WriteAttributeString("OnRefresh", OnRefresh);
            writer.WriteAttributeString("BeforeMacro", BeforeMacro);
            writer.WriteAttributeString("AfterMacro", AfterMacro);
            writer.WriteAttributeString("Password", Password);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads only the current element's attributes and does not advance the reader. A missing
        /// flag attribute reads as null, which Convert.ToBoolean turns into false.
        /// </summary>
        public static RefreshPropertyModel Deserialize(XmlReader reader)
        {
            RefreshPropertyModel model = new RefreshPropertyModel();
            model.IsActivateRefresh = Convert.ToBoolean(reader.GetAttribute("IsActivateRefresh"));
            model.OnActivate = reader.GetAttribute("OnActivate");
            model.OnRefresh = reader.GetAttribute("OnRefresh");
            model.BeforeMacro = reader.GetAttribute("BeforeMacro");
            model.AfterMacro = reader.GetAttribute("AfterMacro");
            model.Password = reader.GetAttribute("Password");
            return model;
        }

        /// <summary>
        /// This is a shallow copy, so it also copies the PropertyChanged delegate. Handlers on the
        /// original therefore also receive the clone's notifications.
        /// </summary>
        public RefreshPropertyModel Clone()
        {
            return MemberwiseClone() as RefreshPropertyModel;
        }

        private string[] GetSplitList(string value)
        {
            string[] items = null;
            if (!string.IsNullOrEmpty(OnRefresh))
            {
                items = OnRefresh.Split(';');
            }

            return items;
        }
    }
}
