/*
 * Holds one search hit: its result kind, the matched info item, its parent's name, and the item's
 * meta type, which the constructor takes from the item.
 */
using System;

using QueryBuilder.Diagram.Info;  

namespace QueryBuilder.Diagram.Core
{
    public class SearchResultInfo
    {
        private enSearchResultType mType=enSearchResultType.MetaItem;
        private InfoBase mResultItem;
        private string mParentName;

        private enMetaType mMetaType;

        /// <summary>
        /// 返回结果的Item对象
        /// </summary>
        public SearchResultInfo(enSearchResultType t, InfoBase item, string parentName) 
        {
            this.Type = t;
            this.ResultItem = item;
            this.ParentName = parentName;
            // A null item throws here. The meta type is copied once, so it stays fixed unless
            // MetaType is set directly.
            this.MetaType = item.Type;
        }
   
        public enSearchResultType Type 
        {
            get { return mType; }
            set { mType = value; }
        }


        public InfoBase ResultItem
        {
            get { return mResultItem; }
            // Replacing the item does not refresh MetaType, so the two can disagree afterwards.
            set { mResultItem = value; }
        }

        public string ParentName
        {
            get { return mParentName; }
            set { mParentName = value; }
        }


        public enMetaType MetaType
        {
            get { return mMetaType; }
            set { mMetaType = value; }
        }
    }

}
