using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads XML tables of the save path: each element that has the table's key attribute is one row,
/// its attributes by name go to the table's builder, and the rows are keyed by the key attribute's
/// value. A table is registered with its builder before it is read.
/// </summary>
public class XmlManager
{
    public static readonly XmlManager Instance = new XmlManager();

    private class Table
    {
        public string keyAttribute;
        public Delegate analysis;
    }

    private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

    public void Regsiter<T>(string path, string keyAttribute, Func<Dictionary<string, string>, T> analysis)
    {
        Table table = new Table();
        table.keyAttribute = keyAttribute;
        table.analysis = analysis;
        tables[path] = table;
    }

    /// <summary>Reads the table and calls back with its rows; on a load error there is no call back.</summary>
    public void GetXmlData<T>(string path, Action<Dictionary<string, T>> callBack)
    {
        Table table = tables[path];
        Func<Dictionary<string, string>, T> analysis = (Func<Dictionary<string, string>, T>)table.analysis;
        ResManager.Instance.GetRes(path, delegate(ResLoader loader)
        {
            if (loader.loadError)
            {
                Debug.LogWarning("XmlManager: " + path + " not loaded");
                return;
            }
            Dictionary<string, T> rows = new Dictionary<string, T>();
            foreach (XElement element in XDocument.Parse(loader.www.text).Descendants())
            {
                XAttribute key = element.Attribute(table.keyAttribute);
                if (key == null)
                {
                    continue;
                }
                Dictionary<string, string> attributes = new Dictionary<string, string>();
                foreach (XAttribute attribute in element.Attributes())
                {
                    attributes[attribute.Name.LocalName] = attribute.Value;
                }
                rows[key.Value] = analysis(attributes);
            }
            callBack(rows);
        });
    }
}
