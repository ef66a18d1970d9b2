/*
 * Holds one table placed in the query diagram: owner, aliases, criteria, driving weight, table
 * type, links, copies, and its fields with a separate list of key fields. Fields added through the
 * Fields setter or AddField get this table as parent. The Ex methods also update the attached
 * TableShape, which must already be set. ReadXml rebuilds the table and a new TableShape from
 * attributes and nested field XML. WriteXml writes the same attributes from the current shape
 * geometry and, before serializing the fields, expands calculated formulas into FormulaEx.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;

namespace QueryBuilder.Diagram.Info
{
    [Serializable]
    public class TableInfo : InfoBase
    {
        /// <summary>
        /// Load state of the table's fields, starting at NoLoad.
        /// </summary>
        public enExecuteState TableFieldState
        {
            get { return mTableFieldState; }
            set { mTableFieldState = value; }
        }
        private string mOwner;
        private string mAlias;
        //3.0.2.0.09.06
        private string mCriteria;
        
        //3.1.0.0.06.03
        //구동 초기순위
        int mDrivingWeight;
        /// <summary>
        /// Read from and written to the DrivingWeight XML attribute; a missing or unreadable value
        /// loads as 0.
        /// </summary>
        public int DrivingWeight
        {
            get { return mDrivingWeight; }
            set { mDrivingWeight = value; }
        }
        
        public string Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        /// <summary>
        /// The diagram shape that draws this table. ReadXml constructs a TableShape for this table,
        /// while WriteXml and the Ex methods need Shape to be set.
        /// </summary>
        private TableShape mShape;
        public TableShape Shape
        {
            get { return mShape; }
            set { mShape = value; }
        }

        private SchemaInfo mParent;
        public SchemaInfo Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public string Criteria
        {
            get { return mCriteria; }
            set { mCriteria = value; }
        }

        public string Alias
        {
            get { return mAlias; }
            set { mAlias = value; }
        }

        /// <summary>
        /// Written as an XML attribute and restored only when present; ToString shows a non-empty
        /// value in parentheses.
        /// </summary>
        private string mAliasCustom;
        public string AliasCustom
        {
            get { return mAliasCustom; }
            set { mAliasCustom = value; }
        }
        private bool isCopy = false;
        bool mDragDropFieldBinded = false;
        public bool DragDropFieldBinded
        {
            get { return mDragDropFieldBinded; }
            set { mDragDropFieldBinded = value; }
        }

        public bool IsCopy
        {
            get { return isCopy; }
            set { isCopy = value; }
        }
        private enTableType mTableType;

        private InfoCollectionBase<LinkInfo> mLinks;
        public InfoCollectionBase<LinkInfo> Links
        {
            get
            {
                return mLinks;
            }
        }

        private InfoCollectionBase<TableFieldInfo> mFields;
        public InfoCollectionBase<TableFieldInfo> Fields
        {
            get { return mFields; }
            // Assigning a list adopts every field as a child of this table and adds those with a
            // positive KeyPosition to KeyFields. Fields whose Code the key list already reports as
            // contained are skipped. The existing key list is kept and only appended to.
            set 
            {
                mFields = value;
                foreach (TableFieldInfo item in mFields)
                {
                    item.Parent = this;
                    if (0 < item.KeyPosition)
                    {
                        if (mKeyFields.Contains(item.Code) == false)
                            mKeyFields.Add(item);
                    }
                }
            }
        }

        private InfoCollectionBase<TableFieldInfo> mKeyFields;
        public InfoCollectionBase<TableFieldInfo> KeyFields
        {
            get { return mKeyFields; }
        }

        
        public enTableType TableType
        {
            get { return mTableType; }
            set { mTableType = value; }
        }

        private string mSourceTableCode;
        public string SourceTableCode
        {
            get { return mSourceTableCode; }
            set { mSourceTableCode = value; }
        }

        /// <summary>
        /// Public field that Clear resets to 0.
        /// </summary>
        public int RefreshedSchemaType;

        /// <summary>
        /// The collections are created before Clear runs, so Clear finds them non-null; Clear does
        /// not touch CopyTables.
        /// </summary>
        public TableInfo()
        {
            mLinks = new InfoCollectionBase<LinkInfo>();
            mFields = new InfoCollectionBase<TableFieldInfo>();
            mKeyFields = new InfoCollectionBase<TableFieldInfo>();
            mCopyTables = new InfoCollectionBase<TableInfo>();

            this.Clear();
        }

        ~TableInfo()
        {
            mShape = null;
            mParent = null;
            mLinks = null; 
            mFields = null;
            mKeyFields = null;
            mCopyTables = null;
        }

        /// <summary>
        /// Adds the field to Fields only; unlike the Fields setter, it does not put key fields into
        /// KeyFields.
        /// </summary>
        public void AddField(TableFieldInfo item)
        {
            item.Parent = this;
            mFields.Add(item);
        }

        /// <summary>
        /// Same as AddField, then asks the attached shape to add the new field, so Shape must
        /// already be set.
        /// </summary>
        public void AddFieldEx(TableFieldInfo item)
        {
            item.Parent = this;
            mFields.Add(item);
            this.Shape.AddFieldEx(item);
        }

        /// <summary>
        /// Removes the field from both lists first and then from the shape.
        /// </summary>
        public void RemoveFieldEx(TableFieldInfo item)
        {
            RemoveFields(item);
            Shape.RemoveFieldEx(item);
        }

        public void UpdateEx()
        {
            Shape.UpdateEx();
        }

        /// <summary>
        /// Drops the field from Fields and KeyFields and leaves the shape unchanged.
        /// </summary>
        public void RemoveFields(TableFieldInfo item)
        {
            mFields.Remove(item);
            mKeyFields.Remove(item);
        }
        
        private InfoCollectionBase<TableInfo> mCopyTables;
        public InfoCollectionBase<TableInfo> CopyTables
        {
            get { return mCopyTables; }
            set { mCopyTables = value; }
        }

        private Rectangle mInfoRectangle;
        public Rectangle InfoRectangle
        {
            get { return mInfoRectangle; }
            set { mInfoRectangle = value; }
        }

        private enExecuteState mTableFieldState = enExecuteState.NoLoad;

        /// <summary>
        /// Empties links, fields and key fields and resets RefreshedSchemaType; the null checks let
        /// it run on lists that may not exist.
        /// </summary>
        public void Clear()
        {
            try
            {
                if(mLinks != null)
                    mLinks.Clear();
                if(mFields != null)
                    mFields.Clear();
                if(mKeyFields != null)
                    mKeyFields.Clear();
                RefreshedSchemaType = 0;
            }catch{}
        }

        public TableInfo Clone()
        {
            // The memberwise copy shares Links and CopyTables with the source; Fields and
            // KeyFields get new lists.
            TableInfo item = (TableInfo)this.MemberwiseClone();
            item.Code = this.Code;
            item.Name = this.Name;
            item.Description = this.Description;
            item.Type = this.Type;
            item.PhysicalCode = this.PhysicalCode;
            item.ParentCode = this.ParentCode;
            item.AuthNo = this.AuthNo;
            item.Owner = this.Owner;
            item.DrivingWeight = this.DrivingWeight;
            item.Criteria = this.Criteria;
            item.Alias = this.Alias;
            item.AliasCustom = this.AliasCustom;
            item.IsCopy = this.IsCopy;
            item.TableType = this.TableType;
            item.SourceTableCode = this.SourceTableCode;
            // Going through the Fields setter makes the clone the parent of the cloned fields and
            // registers their key fields in the clone's own key list.
            InfoCollectionBase<TableFieldInfo> fields = new InfoCollectionBase<TableFieldInfo>();

            foreach (var field in this.Fields)
            {
                fields.Add(field.Clone());
            }
            // This reset must come before the Fields assignment. The memberwise copy still points
            // at the source's key list and the setter appends to it, so without the reset the
            // clone's key fields would land in the source table's list.
            item.mKeyFields = new InfoCollectionBase<TableFieldInfo>();
            item.Fields = fields;
            return item;
        }

        public override XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Shows the name, with the custom alias in parentheses when one is set; for example, Name
        /// EMP with AliasCustom e gives EMP(e).
        /// </summary>
        public override string ToString()
        {
            string result = this.Name;
            if (AliasCustom != null && AliasCustom.Length > 0)
                result = string.Format("{0}({1})", this.Name, this.AliasCustom);

            return result;
        }

        /// <summary>
        /// Reads the table element's attributes first, then steps inside it to deserialize the
        /// nested field list. It then builds the TableShape from the stored geometry and folder
        /// states.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            mOwner = reader.GetAttribute("Owner");
            mCriteria = reader.GetAttribute("Criteria");
            try
            {
                // A missing, empty or non-numeric DrivingWeight yields 0.
                if (string.IsNullOrEmpty(reader.GetAttribute("DrivingWeight")))
                {
                    mDrivingWeight = 0;
                }
                else
                {
                    mDrivingWeight = Convert.ToInt32(reader.GetAttribute("DrivingWeight"));
                }
            }
            catch { mDrivingWeight = 0; }
            // An unknown or missing MetaType falls back to a plain table.
            switch (reader.GetAttribute("MetaType"))
            {
                case "Table": TableType = enTableType.table; break;
                case "View": TableType = enTableType.view; break;
                case "Synonym": TableType = enTableType.synonym; break;
                case "MaterializedView": TableType = enTableType.mview; break;
                default: TableType = enTableType.table; break;
            }
            Point point = new Point();
            Size size = new Size();
            // Convert.ToInt32 turns a missing attribute (null) into 0 but throws on non-numeric
            // text.
            point.X = Convert.ToInt32(reader.GetAttribute("Left"));
            point.Y = Convert.ToInt32(reader.GetAttribute("Top"));
            size.Width = Convert.ToInt32(reader.GetAttribute("Width"));
            size.Height = Convert.ToInt32(reader.GetAttribute("Height"));
            // Only a width other than 200 is kept in InfoRectangle, placed at the origin. For
            // example, 260x180 gives (0, 0, 260, 180), while a 200-wide table leaves InfoRectangle
            // as it was.
            if (size.Width != 200)
            {
                InfoRectangle = new Rectangle(new Point(0, 0), new Size(size.Width, size.Height));
            }
            
            // Each folder flag compares against the exact text True, which is what bool.ToString
            // writes in WriteXml; any other or missing value means expanded.
            bool bCollapsed = (reader.GetAttribute("Collapsed") == "True") ? true : false;
            bool bKeyFolderCollapsed = (reader.GetAttribute("KeyFolderCollapsed") == "True") ? true : false;
            bool bNormalFolderCollapsed = (reader.GetAttribute("NormalFolderCollapsed") == "True") ? true : false;

            // DisplayOrder must be present and name an enDisplayOrder member, or Enum.Parse
            // throws.
            enDisplayOrder disp = (enDisplayOrder)Enum.Parse(typeof(enDisplayOrder), reader.GetAttribute("DisplayOrder"));
            if (reader.GetAttribute("AliasCustom") != null)
                mAliasCustom = reader.GetAttribute("AliasCustom");
            if (reader.GetAttribute("IsCopy") != null)
                isCopy = Convert.ToBoolean(reader.GetAttribute("IsCopy"));

            // ReadStartElement moves past the table's start tag so the serializer sees the field
            // list, and ReadEndElement consumes the table's end tag. Assigning through the Fields
            // setter registers the parent and the key fields.
            reader.ReadStartElement();
            this.Fields = GenericSerializer.Deserialize<InfoCollectionBase<TableFieldInfo>>(reader);
            reader.ReadEndElement();


            // The new shape takes the stored rectangle and display order, then gets its collapse
            // state. The key folder state is set only when the shape has a key folder.
            TableShape shape = new TableShape(this);
            shape.Transform(new Rectangle(point, size));
            shape.FieldDisplayOrder = disp;
            shape.Resizable = true;
            shape.BodyType = BodyType.List;
            foreach (TableFieldInfo item in this.Fields)
                item.Parent = this;
            if (bCollapsed)
                shape.Collapse();
            else
                shape.Expand();

            if (shape.KeyFields != null) shape.KeyFields.Collapsed = bKeyFolderCollapsed;
            shape.NormalFields.Collapsed = bNormalFolderCollapsed;
        }

        /// <summary>
        /// Writes its attributes from the live shape, so Shape must be set. The attribute names
        /// match those ReadXml reads, and bool.ToString produces the True/False text that ReadXml
        /// expects.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteAttributeString("Owner", mOwner);
            writer.WriteAttributeString("Criteria", mCriteria);
            writer.WriteAttributeString("Left", this.Shape.Rectangle.Left.ToString());
            writer.WriteAttributeString("Top", this.Shape.Rectangle.Top.ToString());
            writer.WriteAttributeString("Width", this.Shape.Rectangle.Width.ToString());
            writer.WriteAttributeString("Height", this.Shape.Rectangle.Height.ToString());
            writer.WriteAttributeString("Collapsed", Shape.Collapsed.ToString());
            if (Shape.KeyFields != null) writer.WriteAttributeString("KeyFolderCollapsed", Shape.KeyFields.Collapsed.ToString());
            if (Shape.NormalFields != null) writer.WriteAttributeString("NormalFolderCollapsed", Shape.NormalFields.Collapsed.ToString());
            writer.WriteAttributeString("DisplayOrder", this.Shape.FieldDisplayOrder.ToString());
            writer.WriteAttributeString("AliasCustom", this.mAliasCustom);
            writer.WriteAttributeString("IsCopy", this.isCopy.ToString());

            //3.1.0.0.06.03 구동 순위
            writer.WriteAttributeString("DrivingWeight", mDrivingWeight.ToString());
            // FormulaEx is recomputed right before the fields are serialized, so the written
            // fields carry the current expansion.
            updateFormulaEx();
            GenericSerializer.Serialize<InfoCollectionBase<TableFieldInfo>>(this.Fields, writer);
        }

        /// <summary>
        /// Resets FormulaEx on every field. Then, for each calculated field, it replaces every
        /// [Code] of the other calculated fields with that field's Formula in parentheses,
        /// repeating until the text stops changing. Non-calculated fields keep an empty FormulaEx.
        /// </summary>
        private void updateFormulaEx()
        {
            try
            {
                List<TableFieldInfo> fields = new List<TableFieldInfo>();
                foreach (TableFieldInfo field in this.Fields)
                {
                    field.FormulaEx = "";

                    if (field.DataType == enDataType.calc)
                    {
                        fields.Add(field);
                    }
                }

                // order by Length
                fields.Sort(new LengthComparer());


                // Calculated fields are processed longest code first. Each substitution uses the
                // other fields' raw Formula, not their FormulaEx, which is why several passes may
                // be needed.
                foreach (TableFieldInfo field in fields)
                {
                    string formula = field.Formula;
                    bool formulaChanged = true;
                    int pass = 0;

                    // Repeats until a pass changes nothing, so calc fields that use other calc
                    // fields are fully expanded. For example [B] with B = [A]+1 and A = X*2 turns
                    // into (([A]+1)) and then ((X*2)+1). Formulas that refer to each other stop
                    // once the passes outnumber the calc fields.
                    while (formulaChanged)
                    {
                        string lastFormula = formula;
                        for (int i = 0, count = fields.Count; i < count; i++)
                        {
                            TableFieldInfo item = fields[i];
                            if (field.Code == item.Code)
                                continue;

                            formula = formula.Replace("[" + item.Code + "]", "(" + item.Formula + ")");
                        }

                        // 변경이 없을 때 까지 replace
                        if (lastFormula == formula || ++pass > fields.Count) break;
                    }


                    // A field whose expanded formula is null or empty keeps the empty FormulaEx
                    // set in the first loop.
                    if (!string.IsNullOrEmpty(formula))
                    {
                        // 전개가 된 수식
                        field.FormulaEx = formula;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Orders fields by descending Code length, because a longer code compares as smaller; for
        /// example, the codes AMT_TOTAL, AMT and A sort in that order. A null code makes the
        /// comparison return 0 through the catch.
        /// </summary>
        private class LengthComparer : IComparer<TableFieldInfo>
        {
            public int Compare(TableFieldInfo x, TableFieldInfo y)
            {
                try
                {
                    int ret = x.Code.Length.CompareTo(y.Code.Length);
                    if (ret > 0)
                        return -1;
                    if (ret < 0)
                        return 1;
                    return 0;
                }
                catch
                {
                    return 0;
                }
            }
        }

    }
}
