/*
 * Bindable model pairing one DBMS code with schema objects keyed by string. Each setter stores the
 * value, then calls FirePropertyChanged with the property's name.
 */
using System.Collections.Generic;
using IXRIRIA.WPF.Common.ViewModels;

namespace IXRIRIA.MATRIX.QueryEditor.ViewModels.Model
{
    public class SchemaModel : ViewModel
    {
        private string _dbmscode = string.Empty;
        public string DBMSCode
        {
            get
            {
                return _dbmscode;
            }
            set
            {
                _dbmscode = value;
                FirePropertyChanged("DBMSCode");
            }
        }

        /// <summary>
        /// Adding or removing entries raises no notification; only replacing the whole dictionary
        /// does.
        /// </summary>
        private Dictionary<string, SchemaObject> _schemas = null;
        public Dictionary<string, SchemaObject> Schemas
        {
            get
            {
                return _schemas;
            }
            set
            {
                _schemas = value;
                FirePropertyChanged("Schemas");
            }
        }

        /// <summary>
        /// Starts with an empty dictionary, so Schemas is non-null after either constructor.
        /// </summary>
        public SchemaModel()
        {
            Schemas = new Dictionary<string, SchemaObject>();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the dictionary exists before DBMSCode is
        /// set.
        /// </summary>
        public SchemaModel(string _dbmsCode) : this()
        {
            DBMSCode = _dbmsCode;
        }
    }
}
