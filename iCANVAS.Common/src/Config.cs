/*
 * Defines the XML-serializable settings types: Config carries no data, and ServerInfo stores a
 * server's context URL, name and tag as XML attributes, which ConfigManager keeps in its server
 * list.
 */
using System;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
public class Config
{
    public Config()
    {
    }
}

/// <summary>
/// ServerInfo has no Equals override, so list removal and == comparisons on ServerInfo objects
/// compare references.
/// </summary>
[Serializable]
public class ServerInfo
{
    private string contextURL;
    [System.Xml.Serialization.XmlAttribute]
    public string ContextURL
    {
        get { return contextURL; }
        set { contextURL = value; }
    }
    private string name;
    [System.Xml.Serialization.XmlAttribute]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    private string tag;
    [System.Xml.Serialization.XmlAttribute]
    public string Tag
    {
        get { return tag; }
        set { tag = value; }
    }
    public ServerInfo()
    { 
    }
}
