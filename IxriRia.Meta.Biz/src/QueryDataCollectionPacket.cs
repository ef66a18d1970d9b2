/*
 * Joins the statements of a list of QueryDataPacket items into one script, in list order, with
 * BIConstants.QUERY_SEPARATOR between them. Insert, update and delete packets contribute their
 * generated SQL. A Script packet contributes its TableName text as it is, and packets of any other
 * work type are skipped. Both GetExecuteQuery overloads build the same text; one also reports
 * progress.
 */
using System;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.Biz
{
    public class QueryDataCollectionPacket
    {
        string keyTag = "";
        /// <summary>
        /// The foreach loops cast each item to QueryDataPacket, so the collection must hold only
        /// that type.
        /// </summary>
        BaseItemCollection _dataPcketCollection = new BaseItemCollection();

        public QueryDataCollectionPacket()
        {
        }

        public string KeyTag
        {
            get { return keyTag; }
            set { keyTag = value; }
        }


        public BaseItemCollection DataPcketCollection
        {
            get { return _dataPcketCollection; }
            set { _dataPcketCollection = value; }
        }

        /// <summary>
        /// Gives the same result as the overload without arguments, but reports progress to
        /// global.ProgressBar before each packet as i of Count, for example 1 of 3, 2 of 3, 3 of 3.
        /// Both global and its ProgressBar must be set.
        /// </summary>
        public string GetExecuteQuery(BaseGlobal global)
        {
            string strQuery = "";
            string querySeperator = BIConstants.QUERY_SEPARATOR;
            int i = 0;
            foreach (QueryDataPacket packet in _dataPcketCollection)
            {
                i++;
                global.ProgressBar.SetProgressStatus("STATUS_TRANSACTION_QUERY_MAKE", i, _dataPcketCollection.Count);
                if (packet.WorkType == WorkType.Insert)
                {
                    strQuery += packet.GetInsertQuery();
                    strQuery += querySeperator;
                }
                else if (packet.WorkType == WorkType.Update)
                {
                    strQuery += packet.GetUpdateQuery();
                    strQuery += querySeperator;
                }
                else if (packet.WorkType == WorkType.Delete)
                {
                    strQuery += packet.GetDeleteQuery();  
                    strQuery += querySeperator;
                }
                else if (packet.WorkType == WorkType.Script)
                {
                    strQuery += packet.TableName;
                    strQuery += querySeperator;
                }
            }
            // Drops the separator added after the last statement. An empty collection, or one
            // holding only skipped work types, yields an empty string.
            return strQuery.Length == 0 ? strQuery : strQuery.Substring(0, strQuery.Length - querySeperator.Length);
        }

        public string GetExecuteQuery()
        {
            string strQuery = "";
            string querySeperator = BIConstants.QUERY_SEPARATOR;
            foreach (QueryDataPacket packet in _dataPcketCollection)
            {
                if (packet.WorkType == WorkType.Insert)
                {
                    strQuery += packet.GetInsertQuery();
                    strQuery += querySeperator;
                }
                else if (packet.WorkType == WorkType.Update)
                {
                    strQuery += packet.GetUpdateQuery();
                    strQuery += querySeperator;
                }
                else if (packet.WorkType == WorkType.Delete)
                {
                    strQuery += packet.GetDeleteQuery();  
                    strQuery += querySeperator;
                }
                else if (packet.WorkType == WorkType.Script)
                {
                    strQuery += packet.TableName;
                    strQuery += querySeperator;
                }
            }
            return strQuery.Length == 0 ? strQuery : strQuery.Substring(0, strQuery.Length - querySeperator.Length);
        }
    }
}
