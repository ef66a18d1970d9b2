/*
 * Holds a serializable item that extends BaseItem with three text values: a DBMS code, name and
 * description. The id and name go to the base constructors, while the three extra values come from
 * the five-argument constructor or the properties. Each field starts as an empty string, so an
 * item built by a shorter constructor reads "" rather than null until a property is set.
 */
using System;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    [Serializable]
    public class DbServiceItem : BaseItem
    {
        private string FDbmsCode = "";
        private string FDbmsName = "";
        private string FDbmsDesc = "";

        public DbServiceItem()
            : base()
        {

        }

        public DbServiceItem(string id)
            : base(id)
        {

        }

        public DbServiceItem(string id, string name)
            : base(id, name)
        {

        }

        /// <summary>
        /// Stores the three extra values after the base constructor has taken id and name. Passing
        /// null for any of them replaces that field's empty-string default with null.
        /// </summary>
        public DbServiceItem(string id, string name, string dbmscode, string dbmsname, string dbmsdesc)
            : base(id, name)
        {
            this.DbmsCode = dbmscode;
            this.FDbmsName = dbmsname;
            this.FDbmsDesc = dbmsdesc;
        }

        public string DbmsCode
        {
            get
            {
                return FDbmsCode;
            }
            set
            {
                FDbmsCode = value;
            }
        }

        public string DbmsName
        {
            get
            {
                return FDbmsName;
            }
            set
            {
                FDbmsName = value;
            }
        }

        public string DbmsDesc
        {
            get
            {
                return FDbmsDesc;
            }
            set
            {
                FDbmsDesc = value;
            }
        }

    }
}
