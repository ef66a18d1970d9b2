/*
 * Holds one schema's objects grouped by kind: tables, views, folders, synonyms, materialized views
 * and a TableInfos list, all typed as collections of TableInfo. None of the collections is created
 * here, so each stays null until a caller assigns it. TablesState records how far loading of the
 * tables has got, starting at NoLoad.
 */
using QB.Diagramming.Core;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace QueryBuilder.Diagram.Info
{
    public class SchemaInfo : InfoBase
    {
        private InfoCollectionBase<TableInfo> mViews;
        private InfoCollectionBase<TableInfo> mTables;
        private InfoCollectionBase<TableInfo> mFolders;
        private InfoCollectionBase<TableInfo> mSynonyms;
        private InfoCollectionBase<TableInfo> mTableInfos;

        private InfoCollectionBase<TableInfo> materializedView;

        ~SchemaInfo()
        {
            mViews = null;
            mTables = null;
            mFolders = null;
            mSynonyms = null;
            mTableInfos=null;
            this.materializedView = null;
        }

        /// <summary>
        /// Nothing in this class moves the state past NoLoad; it changes only through the
        /// TablesState setter.
        /// </summary>
        private enExecuteState tablesState=enExecuteState.NoLoad;
        public enExecuteState TablesState
        {
            get { return tablesState; }
            set { tablesState = value; }
        }
        /// <summary>
        /// This setter and the other collection setters replace the whole collection rather than
        /// merging into it.
        /// </summary>
        public InfoCollectionBase<TableInfo> Tables
        {
            get { return mTables; }
            set { mTables = value; }
        }
        public InfoCollectionBase<TableInfo> Folders
        {
            get { return mFolders; }
            set
            {
                mFolders = value;
            }
        }

        public InfoCollectionBase<TableInfo> TableInfos
        {
            get { return mTableInfos; }
            set { mTableInfos = value; }
        }
        public InfoCollectionBase<TableInfo> Views
        {
            get { return mViews; }
            set { mViews = value; }
        }
        public InfoCollectionBase<TableInfo> Synonyms
        {
            get { return mSynonyms; }
            set { mSynonyms = value; }
        }

        public InfoCollectionBase<TableInfo> MaterializedView
        {
            get { return materializedView; }
            set { materializedView = value; }
        }


    }
}
