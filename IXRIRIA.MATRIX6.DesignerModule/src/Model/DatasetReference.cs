/*
 * Keeps, per dataset code, a DatasetRefCollection of references and reads and writes them as XML.
 * GetReference is the one lookup the other reference methods go through, and it creates an empty
 * collection on first use, so reading, adding or removing for a new dataset all leave an entry
 * behind. Serialize writes a DatasetReference element with one Dataset child per code, holding the
 * code in its Code attribute. Deserialize reads that same shape back and hands each child to
 * DatasetRefCollection.Deserialize. Dispose passes disposal down to every collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using IXRIRIA.ZENRELIO.Core.Util;
using System.Drawing.Design;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    public class DatasetReference : IDisposable
    {
        /// <summary>
        /// Keyed by DatasetModel.Code, so Dictionary rules apply: a null code throws and codes
        /// compare case-sensitively.
        /// </summary>
        private Dictionary<string, DatasetRefCollection> _datasetRefs;

        public Dictionary<string, DatasetRefCollection> DatasetRefs { get { return _datasetRefs; } }

        public DatasetReference()
        {
            _datasetRefs = new Dictionary<string, DatasetRefCollection>();
        }

        public void Dispose()
        {
            // The collections are disposed but stay in the dictionary, so they are still reachable
            // through DatasetRefs afterwards.
            foreach (KeyValuePair<string, DatasetRefCollection> item in _datasetRefs)
                item.Value.Dispose();
        }

        public DatasetRefCollection GetReference(DatasetModel ds)
        {
            DatasetRefCollection refs = null;
            // A dataset with no references yet gets an empty collection stored under its code, so
            // the result is never null.
            if (_datasetRefs.ContainsKey(ds.Code))
                refs = _datasetRefs[ds.Code];
            else
            {
                refs = new DatasetRefCollection();
                _datasetRefs.Add(ds.Code, refs);
            }
            return refs;
        }
        
        public DatasetRef GetRefrenceOne(DatasetModel ds)
        {
            DatasetRef dsref = null;
            DatasetRefCollection refs = GetReference(ds);
            // Returns null when the dataset has no references, and in that case the call above has
            // already stored an empty entry.
            if (0 < refs.Count)
            {
                dsref = refs[0];
            }
            return dsref;
        }

        public void RemoveDatasetRef(DatasetModel ds, DatasetRef dsref)
        {
            DatasetRefCollection refs = GetReference(ds);
            refs.Remove(dsref);
            // dsref is disposed whether or not Remove found it in the collection.
            dsref.Dispose();
        }

        public DatasetRef AddReference(DatasetModel ds, DatasetRef dsref)
        {           
            
            DatasetRefCollection refs = null;
            CommonAction.TryCachAction(()=>
            {
                refs = GetReference(ds);

                if ( refs != null && dsref != null )
                {
                    // The indexer lookup by Target acts as the duplicate check. When it yields
                    // null, dsref is added. Otherwise the existing entry stays and dsref is not
                    // added, yet dsref still gets the dataset code and is returned.
                    DatasetRef temp = refs[dsref.Target];
                    if (temp == null)
                    {
                        refs.Add(dsref);
                    }

                    dsref.DatasetCode = ds.Code;
                }
            }, "i-MATRIX.DesignerModule");

            return dsref;

        }

        public static DatasetReference Deserialize(XmlReader reader)
        {
            DatasetReference dsref = new DatasetReference();
            // The loop stops at the first element that is not a Dataset, or at the closing
            // DatasetReference tag. A repeated Code makes Dictionary.Add throw ArgumentException.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if ( reader.Name == "Dataset")
                    {
                        string code = reader.GetAttribute("Code");
                        dsref._datasetRefs.Add(code, (DatasetRefCollection.Deserialize(reader)));
                    }
                    else
                    {
                        break;
                    }
                }

                // This check runs on whatever node the reader ended on, including after
                // DatasetRefCollection.Deserialize has advanced it.
                if ( reader.NodeType == XmlNodeType.EndElement )
                {
                    if ( reader.Name == "DatasetReference" )
                    {
                        break;
                    }
                }
            }
            return dsref;
        }
    
        public void Serialize ( XmlWriter writer)
        {
            writer.WriteStartElement("DatasetReference");
            foreach (KeyValuePair<string, DatasetRefCollection> kv in _datasetRefs)
            {
                writer.WriteStartElement("Dataset");
                writer.WriteAttributeString("Code", kv.Key);
                kv.Value.Serialize(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

    }
}
