/*
 * Turns a collection of SimpleDataset objects into one Base64 string and back, and compares two
 * collections for changes. Serialize clones each dataset, writes it as JSON, stores the list of
 * JSON strings in memory through SerializeExtention and Base64-encodes the bytes. Deserialize
 * undoes these steps in reverse. IsModified uses the same clone-and-JSON form, so any difference
 * in that JSON counts as a change. Errors are logged, not thrown.
 */
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.ZENRELIO.Core.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;



namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public static class SimpleDatasetSerializable
    {
        public static string Serialize(ObservableCollection<SimpleDataset> datasets)
        {
            string result = string.Empty;
            MemoryStream ms = null;
            List<string> datasetList = null;
            try
            {
                // A null or empty collection gives an empty string, which Deserialize turns into
                // null rather than an empty collection.
                if (datasets == null || datasets.Count == 0)
                    return result;

                ms = new MemoryStream();
                datasetList = new List<string>(10);
                foreach (var item in datasets)
                {
                    // Each dataset is cloned and serialized on its own, so the list holds one JSON
                    // string per dataset in collection order.
                    var dataset = item.Clone() as SimpleDataset;
                    string serializedStr = JsonConvert.SerializeObject(dataset);
                    datasetList.Add(serializedStr);
                }
                SerializeExtention.SerializeXml(datasetList, ms, true);

                // ToArray returns only the written data, not the unused part of the
                // internal buffer.
                result = System.Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("SimpleDatasetSerializable::Serialize::{0}", ex.ToString()));
            }
            return result;
        }

        public static ObservableCollection<SimpleDataset> Deserialize(string serializeString)
        {
            ObservableCollection<SimpleDataset> result = new ObservableCollection<SimpleDataset>();
            List<string> datasetList = null;
            MemoryStream ms = null;
            byte[] bytedata = null;
            try
            {
                // Empty input returns null. A failure part-way returns the collection filled up to
                // the failing item.
                if (string.IsNullOrEmpty(serializeString))
                    return null;

                bytedata = System.Convert.FromBase64String(serializeString);
                ms = new MemoryStream(bytedata);
                datasetList = SerializeExtention.DeserializeXml<List<string>>(ms, true);
                foreach (string serStr in datasetList)
                {
                    SimpleDataset dataset = JsonConvert.DeserializeObject<SimpleDataset>(serStr);
                    result.Add(dataset);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("SimpleDatasetSerializable::Deserialize::{0}", ex.ToString()));
            }
            return result;
        }

        public static bool IsModified(ObservableCollection<SimpleDataset> src, ObservableCollection<SimpleDataset> dest)
        {
            bool result = false;
            List<string> srctmp = new List<string>(10);
            List<string> desttmp = new List<string>(10);
            try
            {
                // A count difference settles the answer without serializing anything.
                if (src.Count != dest.Count)
                {
                    result = true;
                }
                else
                {
                    // Datasets are compared pairwise by position, so the same datasets in a
                    // different order count as modified. The loop stops at the first differing
                    // pair.
                    for (int i = 0; i < src.Count; i++)
                    {
                        var srcclone = src[i].Clone() as SimpleDataset;
                        string srcstr = JsonConvert.SerializeObject(srcclone);
                        var destclone = dest[i].Clone() as SimpleDataset;
                        string deststr = JsonConvert.SerializeObject(destclone);
                        // string.Compare without options compares the two JSON texts in a
                        // culture-sensitive way.
                        if (string.Compare(srcstr, deststr) != 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("SimpleDatasetSerializable::IsModified::{0}", ex.ToString()));
            }
            // An exception, such as one caused by a null collection, is logged and reported as not
            // modified.
            return result;
        }


    }
}
