/*
 * Parses a comma-separated list of entries shaped {Key[value]}, such as the string
 * TryLoadFarmXML.BuildFarmDataSet builds, into a dictionary, splitting each entry at its first "["
 * into key and value.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

public static class SetXMLReader
{
    public static Dictionary<string, string> ReadDataSet(string xmlDataSet)
    {
        var dataSetDictionary = new Dictionary<string, string>();
        string[] dataSet = xmlDataSet.Split(new[]{','});
        for (int i = 0; i <= dataSet.Length - 1; i++)
        {
            var entry = GetNewElement(dataSet[i]);
            // Dictionary.Add throws on a repeated key, so every key in the set must be distinct.
            dataSetDictionary.Add(entry.Key, entry.Value);
        }
        return dataSetDictionary;
    }

    private static KeyValuePair<string, string> GetNewElement(string dat)
    {
        dat = RuntimeServices.Mid(dat, dat.IndexOf("{") + 1, dat.IndexOf("}") - 1);
        var element = new KeyValuePair<string, string>(RuntimeServices.Mid(dat, 0, dat.IndexOf("[")),
            RuntimeServices.Mid(dat, dat.IndexOf("[") + 1, dat.Length));
        return element;
    }
}
