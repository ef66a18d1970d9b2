/*
 * A tree node for a log file, holding its name, type, path and server read-only, and tagged with
 * the LogFile node type.
 */
using System;
using iCanvasDesigner.Models.API;

namespace iCanvasDesigner.Component.Tree
{
    public class LogModelNode : Node
    {
        public LogModelNode(TreeModel model, string name,string type , string path, string server)
            : base(model)
        {
            Id = name;
            Text = name;

            Name = name;
            Type = type;
            Path = path;
            Server = server;
            NodeType = enNodeType.LogFile;
        }
        public String Name { get; private set; }
        public String Type { get; private set; }
        public String Path { get; private set; }
        public String Server { get; private set; }
    }
}
