/*
 * Holds the metadata for one field as an object that XML serialization maps to a MetaFieldInfo
 * element, with most properties as attributes and RelationFields as an array of id/name pairs.
 * Some setters are coupled. Assigning DataType resets SummaryType, and assigning Description can
 * overwrite Name for dimension field types, so the order in which properties are set affects the
 * result. Clone builds a new instance by setting the properties in an order that keeps the
 * source's SummaryType, and it gives the copy its own relation list. ToString returns Name.
 */
namespace IxriRia.Meta.Doc
{
	using System;
	using System.Xml.Serialization;

	using QueryBuilder.Diagram.Info;

	using IxriRia.Meta.Const;
	using IxriRia.Meta.Base;

	[Serializable]
	[XmlRoot("MetaFieldInfo")]
	public class MetaFieldItem : BaseItem
	{
		/// <summary>
		/// The initial SummaryType is MAX, the same value the DataType setter picks for DateTime.
		/// Any later DataType assignment, including one made during XML deserialization, replaces
		/// it.
		/// </summary>
		public MetaFieldItem()
		{
			this.FSummaryType = enMetaSummaryType.MAX;
		}

		/// <summary>
		/// The `new` modifier hides the base Clone, so callers holding a MetaFieldItem reference
		/// get a typed copy. A call made through a BaseItem reference runs the base version
		/// instead.
		/// </summary>
		new public MetaFieldItem  Clone()
		{
			MetaFieldItem  _Result = new MetaFieldItem ();
			_Result.Id = this.Id;
			_Result.Name = this.Name;
			_Result.Description = this.Description;
			_Result.TableName = this.TableName;
			_Result.DataType = this.DataType;
			_Result.ParentID = this.ParentID;
			_Result.FormulaDisplay = this.FormulaDisplay;
			_Result.Formula = this.Formula;
			_Result.FormulaEx = this.FormulaEx;
			_Result.RollUpType = this.RollUpType;
			_Result.FIeldType = this.FIeldType;
			_Result.Category = this.Category;
			// This assignment must stay after DataType. The DataType setter forces SummaryType to
			// MAX or COUNT, so this line puts back the source's value, for example SUM on a
			// numeric field.
			_Result.SummaryType = this.SummaryType;
			_Result.GroupOrder = this.GroupOrder;
			_Result.AfterRollUpType = this.AfterRollUpType;
			_Result.PeriodRollUpType = this.PeriodRollUpType;
			_Result.ToolTip = this.mToolTip;
			_Result.LOV_SQL = this.mLOV_SQL;
			_Result.DiagramFieldType = this.mDiagramFieldType;
			_Result.PeriodConvertCommand = this.mPeriodConvertCommand;
			_Result.DefaultFormat = this.mDefaultFormat;
            _Result.FilterMask = this.mFilterMask;
            _Result.IsGroupChild = this.IsGroupChild;
            _Result.BaseSummaryField = this.BaseSummaryField;
            _Result.Encrypted=this.Encrypted;
            _Result.DataMaskingRule=this.DataMaskingRule;
            _Result.LabelField=this.LabelField;
            // Hidden is read through its getter, so a source whose FIeldType is Unknown gives a
            // clone whose stored flag is false, whatever the source stored.
            _Result.Hidden=this.Hidden;
            _Result.LanguageCode = this.LanguageCode;
            _Result.LOVDisabled = this.LOVDisabled;
            
			// The clone gets a new collection, rebuilt entry by entry from Id and Name, so adding
			// or removing relations on the copy does not touch the source. A null source list
			// yields an empty collection rather than null.
			_Result.RelationFields = new BaseItemCollection();
			if(this.RelationFields != null)			
				foreach(BaseItem item in  this.RelationFields)
					_Result.RelationFields.Add(item.Id,item.Name);

			return _Result;
		}


		enDataType FDataType;
		[XmlAttribute("DataType")]
		public enDataType DataType
		{
			get{ return FDataType;}
			// Each assignment also resets the summary type: DateTime gives MAX, and any other data
			// type gives COUNT. A caller that wants a different summary must set SummaryType after
			// DataType.
			set{ FDataType = value;
				if( value == enDataType.DateTime)
					FSummaryType = enMetaSummaryType.MAX;
				else
					FSummaryType = enMetaSummaryType.COUNT;
			}
		}

		string FParentId;
		[XmlAttribute("ParentID")]
		public string ParentID
		{
			get{ return FParentId;}
			set{ FParentId = value; }
		}


		string FFormulaDisplay;
		[XmlAttribute("FormulaDisplay")]
		public string FormulaDisplay
		{
			get{ return FFormulaDisplay;}
			set{ FFormulaDisplay = value; }
		}		
		
		string FFormula;
		[XmlAttribute("Formula")]
		public string Formula
		{
			get{ return FFormula;}
			set{ FFormula = value; }
		}
		string FFormulaEx;
		[XmlAttribute("FormulaEx")]
		public string FormulaEx
		{
			get{ return FFormulaEx;}
			set{ FFormulaEx = value; }
		}

		enSummaryRollUpType FRollUpType;
		[XmlAttribute("RollUpType")]
		public enSummaryRollUpType RollUpType
		{
			get{ return FRollUpType;}
			set{ FRollUpType = value; 
			}
		}

		enMetaFieldType FFIeldType;
		[XmlAttribute("FIeldType")]
		public enMetaFieldType FIeldType
		{
			get{ return FFIeldType;}
			set{ FFIeldType = value; }
		}




		/// <summary>
		/// New items count as dimension attributes until a DiagramFieldType is assigned.
		/// </summary>
		enDiagramFieldType mDiagramFieldType = enDiagramFieldType.DimAttribute;
		[XmlAttribute("DiagramFieldType")]
		public enDiagramFieldType DiagramFieldType
		{
			get{ return mDiagramFieldType;}
			set{ mDiagramFieldType = value;}
		}

		bool mIsGroupChild = false;
		[XmlAttribute("IsGroupChild")]
		public bool IsGroupChild
		{
			get{ return mIsGroupChild;}
			set{ mIsGroupChild = value;}
		}


	    enMetaFieldCategory FCategory;
		[XmlAttribute("Category")]
        public enMetaFieldCategory Category
		{
			get{ return FCategory;}
			set{
				try{
					FCategory = value;
				}
				catch
				{
                    FCategory = enMetaFieldCategory.Text;
				}
			}
		}
		

		string FDescription;
		[XmlAttribute("Description")]
		public string Description
		{
			get{ return FDescription;}
			// The name sync reads FIeldType at the time of assignment. If Description is set while
			// FIeldType is still another value, Name is left unchanged, and changing FIeldType
			// later does not re-sync it. A null or empty description never clears Name.
			set{ 
				FDescription = value;
                if (FIeldType == enMetaFieldType.DimField || FIeldType == enMetaFieldType.ComputedDimField)
				{					
					//if the item type is local dimension then the Name must be equal to Description           
					if(!string.IsNullOrEmpty(value))
					{
						Name = value;
					}
				}
			}
		}

		enMetaSummaryType FSummaryType;
		[XmlAttribute("SummaryType")]
		public enMetaSummaryType  SummaryType
		{
			get{ return FSummaryType;}
			set{	FSummaryType = value; }
		}




		int FGroupOrder = 0;
		[XmlAttribute("GroupOrder")]
		public int GroupOrder
		{
			get{ return FGroupOrder;}
			set{ FGroupOrder = value;}
		}


		enMetaAfterRollUpType FAfterRollUpType = 0;
		[XmlAttribute("AfterRollUpType")]
		public enMetaAfterRollUpType  AfterRollUpType
		{
			get{ return FAfterRollUpType;}
			set{	FAfterRollUpType = value; }
		}


		string FBaseSummaryField="";
		[XmlAttribute("BaseSummaryField")]
		public string  BaseSummaryField
		{
			get{ return FBaseSummaryField;}
			set{	FBaseSummaryField = value; }
		}


		string mPeriodConvertCommand="";
		[XmlAttribute("PeriodConvertCommand")]
		public string PeriodConvertCommand
		{
			get{ return mPeriodConvertCommand;}
			set{ mPeriodConvertCommand = value;}
		}

		string mFilterMask="";
		[XmlAttribute("FilterMask")]
		public string FilterMask
		{
			get{ return mFilterMask;}
			set{ mFilterMask = value;}
		}


		enMetaPeriodRollUpType FPeriodRollUpType=0 ;
		[XmlAttribute("PeriodRollUpType")]
		public enMetaPeriodRollUpType  PeriodRollUpType
		{
			get{ return FPeriodRollUpType;}
			set{	FPeriodRollUpType = value; }
		}



		string mDefaultFormat="";
		[XmlAttribute("DefaultFormat")]
		public string DefaultFormat
		{
			get{ return mDefaultFormat;}
			set{ mDefaultFormat = value;}
		}


		string mToolTip;
		[XmlAttribute("ToolTip")]
		public string ToolTip
		{
			get{ return mToolTip;}
			set{ mToolTip = value;}
		}
		string mLOV_SQL;
		[XmlAttribute("LOV_SQL")]
		public string LOV_SQL
		{
			get{ return mLOV_SQL;}
			set{ mLOV_SQL = value;}
		}

		string mTableName="";
		[XmlAttribute("TableName")]
		public string TableName
		{
			get{ return mTableName;}
			set{ mTableName = value;}
		}

        bool pEncrypted = false;
        [XmlAttribute("Encryped")]
        public bool Encrypted
        {
            get { return pEncrypted; }
            set { pEncrypted = value; }
        }

        string pDataMaskingRule;
        [XmlAttribute("DataMaskRule")]
        public string DataMaskingRule
        {
            get { return pDataMaskingRule; }
            set { pDataMaskingRule = value; }
        }

        string pLabelField;
        [XmlAttribute("LabelField")]
        public string LabelField
        {
            get { return pLabelField; }
            set { pLabelField = value; }
        }

        bool mHidden = false;
        [XmlAttribute("Hidden")]
        public bool Hidden
        {
            get
            {
                // Only Unknown overrides the stored flag and always reports visible. RowField,
                // DimField, ComputedDimField and any other type fall through and return mHidden.
                switch (FIeldType)
                {
                    case enMetaFieldType.Unknown: return false;
                    case enMetaFieldType.RowField: break;
                    case enMetaFieldType.DimField: break;
                    case enMetaFieldType.ComputedDimField: break;
                }
                return this.mHidden;
            }
            set { mHidden = value; }
        }

        string pLanguageCode;
        [XmlAttribute("LanguageCode")]
        public string LanguageCode
        {
            get { return pLanguageCode; }
            set { pLanguageCode = value; }
        }

		/// <summary>
		/// The collection starts non-null, but the setter accepts null, which is why Clone checks
		/// before iterating.
		/// </summary>
		BaseItemCollection mRelationFields = new BaseItemCollection();
		[XmlArray()]
		public BaseItemCollection RelationFields
		{
			get{ return this.mRelationFields;}
			set{ this.mRelationFields = value;}
		}

		bool mLOVDisabled = false;
		[XmlAttribute("LOVDisabled")]
        public bool LOVDisabled
		{
			get{ return mLOVDisabled;}
			set{ mLOVDisabled = value;}
		}


		/// <summary>
		/// Name is the display text, and for DimField and ComputedDimField items it follows a
		/// non-empty Description.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
