/*
 * Unpacks a bundled farm data set into separate XML files and loads the farm collections from
 * them. Start reads the text asset named by fileName, and LoadFarm splits it with SetXMLReader,
 * saves each entry as Document/<key>.xml and parses the dirt, plant, environment and seed
 * collections from those files. LoadForestMap does the same for forest maps, keyed by entry name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TryLoadFarmXML : MonoBehaviour
{
    /// <summary>
    /// Resources path of the text asset read in Start; if no asset is found, textAsset is null and
    /// Start throws.
    /// </summary>
    public string fileName;
    private DirtXmlCollection dirtXmlCollection;
    private PlantXmlCollection plantXmlCollection;
    private EnvironmentXmlCollection environmentXmlCollection;
    private SeedXmlCollection seedXmlCollection;
    private Dictionary<string, string> farmPathDic;
    private Dictionary<string, ForestMapXmlCollection> forestMapXmlCollection;
    /// <summary>
    /// Folder prefix used both for Resources lookups and for the written XML files; the file saves
    /// resolve against the process working directory.
    /// </summary>
    private string documentPath;

    public TryLoadFarmXML()
    {
        dirtXmlCollection = new DirtXmlCollection();
        plantXmlCollection = new PlantXmlCollection();
        environmentXmlCollection = new EnvironmentXmlCollection();
        seedXmlCollection = new SeedXmlCollection();
        documentPath = "Document/";
    }

    public virtual void Start()
    {
        var textAsset = (TextAsset)Resources.Load(fileName);
        LoadFarm(textAsset.text);
        BuildFarmDataSet();
    }

    public virtual void LoadForestMap(string dataSet)
    {
        var readData = SetXMLReader.ReadDataSet(dataSet);
        var forestPath = new Dictionary<string, string>();
        var xd = new XmlDocument();
        xd.XmlResolver = null;
        foreach (var data in readData)
        {
            // One XmlDocument is reused, and each LoadXml replaces the previous content before
            // Save writes it out.
            xd.LoadXml(data.Value);
            xd.Save(documentPath + data.Key + ".xml");
            forestPath.Add(data.Key, documentPath + data.Key + ".xml");
        }
        forestMapXmlCollection = new Dictionary<string, ForestMapXmlCollection>();
        foreach (var path in forestPath)
        {
            ForestMapXmlCollection forestMap = ForestMapXmlCollection.LoadForestMap(path.Value);
            forestMapXmlCollection.Add(path.Key, forestMap);
        }
    }

    /// <summary>
    /// Concatenates four Resources text assets into the {Key[text]} form read by SetXMLReader,
    /// mapping resource Plant-44 to key PlantGen-44. No comma follows the last entry, and the
    /// string stays in the local setData.
    /// </summary>
    public virtual void BuildFarmDataSet()
    {
        var setData = string.Empty;
        char split = ',';

        var tmpAsset = Resources.Load(documentPath + "DirtGen-44") as TextAsset;
        setData += "{DirtGen-44[" + tmpAsset.text + "]}" + split;

        tmpAsset = Resources.Load(documentPath + "Plant-44") as TextAsset;
        setData += "{PlantGen-44[" + tmpAsset.text + "]}" + split;

        tmpAsset = Resources.Load(documentPath + "Envi-44") as TextAsset;
        setData += "{Envi-44[" + tmpAsset.text + "]}" + split;

        tmpAsset = Resources.Load(documentPath + "Seed-44") as TextAsset;
        setData += "{Seed-44[" + tmpAsset.text + "]}";
    }

    public virtual void LoadFarm(string dataSet)
    {
        var readData = SetXMLReader.ReadDataSet(dataSet);
        farmPathDic = new Dictionary<string, string>();
        var xd = new XmlDocument();
        xd.XmlResolver = null;
        foreach (var data in readData)
        {
            xd.LoadXml(data.Value);
            xd.Save(documentPath + data.Key + ".xml");
            farmPathDic.Add(data.Key, documentPath + data.Key + ".xml");
        }
        // The data set must contain the keys DirtGen-44, PlantGen-44, Envi-44 and Seed-44, or the
        // dictionary indexer throws KeyNotFoundException.
        dirtXmlCollection = DirtXmlCollection.ReadDirtsData(farmPathDic["DirtGen-44"]);
        plantXmlCollection = PlantXmlCollection.ReadPlantData(farmPathDic["PlantGen-44"]);
        environmentXmlCollection = EnvironmentXmlCollection.ReadEnvironmentsData(farmPathDic["Envi-44"]);
        seedXmlCollection = SeedXmlCollection.ReadSeedData(farmPathDic["Seed-44"]);
    }
}
