/*
 * Holds the shop purchase flags and bag level as a record stored as XML with XmlSerializer. Save
 * overwrites the file at a path, and Read returns the record, or null when the file cannot be
 * opened.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class ShopToolsDataXml
{
    public bool haveBuyScareCrow;
    public bool haveBuyDogHouse;
    public int bagLevel;
    public bool haveBuyFlower1;
    public bool haveBuyFlower2;
    public bool haveBuyHayStack;
    public bool haveBuyCart;
    public bool havebuyWindMill;

    public ShopToolsDataXml()
    {
        // XmlSerializer calls this constructor before filling in fields, so a file without a
        // bagLevel element yields level 1.
        bagLevel = 1;
    }

    public virtual void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(ShopToolsDataXml));
        TextWriter textWriter = null;
        try
        {
            File.Delete(path);
        }
        catch (IOException)
        {
            Debug.Log("File not found at \"" + path + "\"");
        }
        textWriter = new StreamWriter(path);
        serializer.Serialize(textWriter, this);
        textWriter.Close();
    }

    public static ShopToolsDataXml Read(string path)
    {
        var serializer = new XmlSerializer(typeof(ShopToolsDataXml));
        Stream stream = null;
        try
        {
            // Opening and closing a reader first makes a missing file raise FileNotFoundException,
            // an IOException, which the catch below turns into null. Deserialization errors throw
            // InvalidOperationException, which is not caught here.
            var streamReader = new StreamReader(path);
            streamReader.Close();
            stream = new FileStream(path, FileMode.Open);
            var result = serializer.Deserialize(stream) as ShopToolsDataXml;
            stream.Close();
            return result;
        }
        catch (IOException)
        {
            Debug.Log("Shop data file not found at \"" + path + "\"");
            return null;
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }
    }
}
