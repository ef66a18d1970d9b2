using System.Collections.Generic;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.QueryEditor.Models;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    /// <summary>
    /// The play panel: how a query runs into the sheet (list, OLAP or not at all) and whether only
    /// the data is written.
    /// </summary>
    public class PlayPanelViewModel : ViewModel
    {
        public PlayPanelViewModel()
        {
            Model = new PlayPanelModel();
        }

        private PlayPanelModel PlayModel
        {
            get { return Model as PlayPanelModel; }
        }

        public string ListText { get { return PlayModel.ListText; } set { PlayModel.ListText = value; FirePropertyChanged("ListText"); } }
        public string OlapText { get { return PlayModel.OlapText; } set { PlayModel.OlapText = value; FirePropertyChanged("OlapText"); } }
        public string NoneText { get { return PlayModel.NoneText; } set { PlayModel.NoneText = value; FirePropertyChanged("NoneText"); } }
        public string DataOnlyText { get { return PlayModel.DataOnlyText; } set { PlayModel.DataOnlyText = value; FirePropertyChanged("DataOnlyText"); } }

        public QueryEventType PlayType
        {
            get { return PlayModel.PlayType; }
            set
            {
                PlayModel.PlayType = value;
                FirePropertyChanged("IsListPlay");
                FirePropertyChanged("IsOlapPlay");
                FirePropertyChanged("IsNonePlay");
            }
        }

        public bool IsListPlay { get { return PlayType == QueryEventType.LISTPLAY; } set { if (value) PlayType = QueryEventType.LISTPLAY; } }
        public bool IsOlapPlay { get { return PlayType == QueryEventType.OLAPPLAY; } set { if (value) PlayType = QueryEventType.OLAPPLAY; } }
        public bool IsNonePlay { get { return PlayType == QueryEventType.NONE; } set { if (value) PlayType = QueryEventType.NONE; } }

        public bool IsDataOnly
        {
            get { return PlayModel.IsDataOnly; }
            set { PlayModel.IsDataOnly = value; FirePropertyChanged("IsDataOnly"); }
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            ListText = langDict["qeplayList"].ToString();
            OlapText = langDict["qeplayOlap"].ToString();
            NoneText = langDict["qeplayNone"].ToString();
            DataOnlyText = langDict["qeplayDataOnly"].ToString();
        }
    }
}
