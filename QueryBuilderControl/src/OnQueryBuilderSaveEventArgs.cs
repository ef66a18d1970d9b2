using System;

namespace QueryBuilderControl
{
    /// <summary>What the builder hands its host on save: the query and the diagram that builds it.</summary>
    public class OnQueryBuilderSaveEventArgs : EventArgs
    {
        public OnQueryBuilderSaveEventArgs(string sql, string diagramXML)
        {
            SQL = sql;
            DiagramXML = diagramXML;
        }

        public string SQL { get; set; }
        public string DiagramXML { get; set; }
    }
}
