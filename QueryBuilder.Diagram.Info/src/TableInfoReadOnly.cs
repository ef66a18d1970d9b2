/*
 * Wraps a TableInfo for use beside a diagram control, passing most properties straight through as
 * read-only. Only AliasCustom and DrivingWeight can be set; each writes to the table and tells the
 * control that a join property changed, but only when the new value differs. Getters other than
 * DrivingWeight assume a non-null table.
 */
namespace QueryBuilder.Diagram.Info
{
    public class TableInfoReadOnly
    {
        private TableInfo mTableInfo;
        private IDiagramControl diagramControl;

        public TableInfoReadOnly(IDiagramControl ctl, TableInfo table)
        {
            this.mTableInfo = table;
            this.diagramControl = ctl;
        }
        ~TableInfoReadOnly()
        {

        }

        public string Owner
        {
            get
            {
                return this.mTableInfo.Owner;
            }
        }

        public string AliasCustom
        {
            get
            {
                return this.mTableInfo.AliasCustom;
            }
            set {
                // A null table makes the setter a no-op; an unchanged value is stored again
                // without notifying the control.
                if (this.mTableInfo != null) {
                    if (this.mTableInfo.AliasCustom != value)
                    {
                        this.mTableInfo.AliasCustom = value;
                        if(this.diagramControl!=null)
                            diagramControl.NotifyOnJoinPropertyChanged();
                    }
                    else {
                        this.mTableInfo.AliasCustom = value;
                    }
                }
            }
        }

        public bool IsCopy
        {
            get
            {
                return this.mTableInfo.IsCopy;
            }
        }
        public enTableType TableType
        {
            get
            {
                return this.mTableInfo.TableType;
            }
        }
        /// <summary>
        /// 获取或设置驱动权重
        /// </summary>
        public int DrivingWeight
        {
            get {
                // Reports 0 when no table is wrapped.
                if (this.mTableInfo == null) return 0;
                return this.mTableInfo.DrivingWeight;
            }
            set {
                if (this.mTableInfo != null)
                {
                    if (this.mTableInfo.DrivingWeight != value)
                    {
                        this.mTableInfo.DrivingWeight = value;
                        if (this.diagramControl != null)
                            this.diagramControl.NotifyOnJoinPropertyChanged();
                    }
                    else
                    {
                        this.mTableInfo.DrivingWeight = value;
                    }
                }
            }
        }

        public int JoinWeight
        {
            get
            {
                // Counts links by the table at their far end: for each link whose From field
                // belongs to this table the To table is added, otherwise the From table; one link
                // to each of two other tables gives 2, and a link with both ends on this table
                // adds the table itself.
                InfoCollectionBase<TableInfo> tbs = new InfoCollectionBase<TableInfo>();
                if (this.mTableInfo.Links != null) {
                    foreach (LinkInfo link in this.mTableInfo.Links) {
                        if (link.From.Parent == this.mTableInfo)
                            tbs.Add(link.To.Parent);
                        else
                            tbs.Add(link.From.Parent);
                    }
                }
                return tbs.Count;
            }
        }
    }
}
