/*
 * Moves a player's farm between local XML files and a remote handler that runs SQL text posted in
 * a form. LoadProfile fetches another player's row, writes each XML section to the friend store
 * folder, records the file paths in dataPath, and then parses those files into dataSource.
 * SaveMyProfile packs the local XML files into column values, asks the handler whether a row
 * exists, and posts an UPDATE or an INSERT built from the same dictionary. LoadFriends fills the
 * shared friend list and starts one name lookup per entry.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class DataManagerInter : MonoBehaviour
{
	[NonSerialized]public static string friend_fbId = string.Empty;
	public Dictionary<string,string> xmlSource;//Xmlname,XmlFile
	public Dictionary<string,object> dataSource;//Xmlname,detaSource
	private Dictionary<string, string> dataPath;
	public virtual void Awake()
	{
		// Strips the suffix Unity adds to instantiated copies, so the kept object carries its
		// plain name.
		name = name.Replace("(Clone)", string.Empty);
		// Keeps xmlSource and dataSource alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	public virtual IEnumerator LoadProfile(string fbid, Boo.Lang.ICallable callBack)
	{
		Debug.Log("Try to load " + fbid + " data..");
		string webURL = "http://game-backend.example/data-handler.php";
		WWWForm form = new WWWForm();
		// EscapeSql doubles any single quote in the id, so the id stays inside the quoted literal.
		form.AddField("statement","SELECT * FROM user_profiles WHERE fbid = '"+EscapeSql(fbid)+"'");
		form.AddField("dataBack","true");
		form.AddField("countColumn","false");
		WWW w = new WWW(webURL,form);
		yield return w;
		// Reset before filling, because Add throws on a key left over from an earlier load.
		xmlSource = new Dictionary<string,string>();
		IDictionary result = MiniJSONDecode.Json.Deserialize(w.text) as IDictionary;
		// A reply that doesn't decode to a dictionary, or whose DataReturn isn't a list, leaves
		// rows null.
		IList rows = result != null ? result["DataReturn"] as IList : null;
		// With no profile to read, the callback is not called; the caller's timeout ends the visit.
		if(rows == null)
			yield break;
		foreach(object o in rows)
		{
			IDictionary row = (IDictionary) o;
			Dictionary<string,string> dataSet = SetXMLReader.ReadDataSet((string) row["FarmData"]);
			foreach(KeyValuePair<string,string> keyVal in dataSet)
			{
				xmlSource.Add(keyVal.Key,keyVal.Value);
			}
			// With more than one row, this key is added a second time and Add throws
			// ArgumentException.
			xmlSource.Add("ShopToolDataPath",(string) row["ShopToolDataPath"]);
		}
		// Order matters: CreatePlayerData reads the paths that CreateXmlFile records in dataPath.
		CreateXmlFile();
		CreatePlayerData();
		//xmlSource为接收到XML文件，格式如下XmlSource = [FileName,XmlString...]
		if(callBack != null)
			callBack.Call(new object[0]);
	}
	/// <summary>
	/// Path.GetFileName keeps only the last segment of each key. For example, key "a/Seed-44" is
	/// saved as "Seed-44.xml" but recorded in dataPath under "a/Seed-44". LoadXml throws on
	/// malformed text, and any later entries are then not written.
	/// </summary>
	private void CreateXmlFile()
	{
		if(!Directory.Exists(DataPath.FriendXmlStorePath))
		{
			Directory.CreateDirectory(DataPath.FriendXmlStorePath); 
		}
		XmlDocument doc = new XmlDocument();
		dataPath = new Dictionary<string, string>();
		foreach(KeyValuePair<string,string> xml in xmlSource)
		{
			doc.LoadXml(xml.Value);
			doc.Save(DataPath.FriendXmlStorePath + Path.GetFileName(xml.Key) + ".xml");
			dataPath.Add(xml.Key,DataPath.FriendXmlStorePath + Path.GetFileName(xml.Key) + ".xml");
		}
	}
	/// <summary>
	/// Each of the five keys must be in dataPath, or the indexer throws KeyNotFoundException. The
	/// four farm keys come from FarmData, and ShopToolDataPath comes from its own column.
	/// </summary>
	private void CreatePlayerData()
	{
		dataSource = new Dictionary<string,object>();
		dataSource.Add("DirtGen-44",   DirtXmlCollection.ReadDirtsData(dataPath["DirtGen-44"]));
		dataSource.Add("PlantGen-44",  PlantXmlCollection.ReadPlantData(dataPath["PlantGen-44"]));
		dataSource.Add("Envi-44",  EnvironmentXmlCollection.ReadEnvironmentsData(dataPath["Envi-44"]));
		dataSource.Add("Seed-44",  SeedXmlCollection.ReadSeedData(dataPath["Seed-44"]));
		dataSource.Add("ShopToolDataPath",  ShopToolsDataXml.Read(dataPath["ShopToolDataPath"]));
	}
	public virtual IEnumerator SaveMyProfile(Boo.Lang.ICallable callBack)
	{
		// Holds one entry per column. FarmData and Randomizer pack several documents as
		// {Name[xml]} joined by commas, for example "{Envi-44[<a/>]},{Seed-44[<b/>]}".
		Dictionary<string,string> updateField = new Dictionary<string,string>();
		XmlDocument xmlDoc = new XmlDocument();
		string webURL = "http://game-backend.example/data-handler.php";
		WWWForm form = new WWWForm();
		updateField.Add("FarmData",String.Empty);
		xmlDoc.Load(DataPath.FarmPath + "DirtGen-44.xml");
		updateField["FarmData"] += "{DirtGen-44["+ xmlDoc.OuterXml + "]},";
		xmlDoc.Load(DataPath.FarmPath + "PlantGen-44.xml");
		updateField["FarmData"] += "{PlantGen-44["+ xmlDoc.OuterXml + "]},";
		xmlDoc.Load(DataPath.FarmPath + "Envi-44.xml");
		updateField["FarmData"] += "{Envi-44["+ xmlDoc.OuterXml + "]},";
		xmlDoc.Load(DataPath.FarmPath + "Seed-44.xml");
		updateField["FarmData"] += "{Seed-44["+ xmlDoc.OuterXml + "]}";
		updateField.Add("GiftItem",String.Empty);
		// When the gift, relation or randomizer files are absent, their columns are still sent as
		// empty strings. MineLand is left out of the statement altogether.
		if(File.Exists(DataPath.GiftItemPath))
		{
			xmlDoc.Load(DataPath.GiftItemPath);
			updateField["GiftItem"] = xmlDoc.OuterXml;
		}
		if(File.Exists(DataPath.MineLandPath))
		{
			xmlDoc.Load(DataPath.MineLandPath);
			updateField.Add("MineLand",xmlDoc.OuterXml);
		}
		updateField.Add("NPCRelation",String.Empty);
		if(File.Exists(DataPath.RelationPath))
		{
			xmlDoc.Load(DataPath.RelationPath);
			updateField["NPCRelation"] = xmlDoc.OuterXml;
		}
		xmlDoc.Load(DataPath.PlayerBagPath);
		updateField.Add("PlayerBag",xmlDoc.OuterXml);
		xmlDoc.Load(DataPath.PlayerOrderPath);
		updateField.Add("PlayerOrders",xmlDoc.OuterXml);
		updateField.Add("Randomizer",String.Empty);
		// Only Randomizer-0 is checked, and it is read from ForestPath. Randomizer-1 and
		// Randomizer-2 are then read from FarmPath.
		if(File.Exists(DataPath.ForestPath + "Randomizer-0.xml"))
		{
			xmlDoc.Load(DataPath.ForestPath + "Randomizer-0.xml");
			updateField["Randomizer"] += "{Randomizer-0["+ xmlDoc.OuterXml + "]},";
			xmlDoc.Load(DataPath.FarmPath + "Randomizer-1.xml");
			updateField["Randomizer"] += "{Randomizer-1["+ xmlDoc.OuterXml + "]},";
			xmlDoc.Load(DataPath.FarmPath + "Randomizer-2.xml");
			updateField["Randomizer"] += "{Randomizer-2["+ xmlDoc.OuterXml + "]}";
		}
		xmlDoc.Load(DataPath.ShopToolDataPath);
		updateField.Add("ShopToolDataPath",xmlDoc.OuterXml);
		xmlDoc.Load(DataPath.TimePath);
		updateField.Add("TimeManager",xmlDoc.OuterXml);
		xmlDoc.Load(DataPath.WarehousePath);
		updateField.Add("WarehouseItem",xmlDoc.OuterXml);
		xmlDoc.Load(DataPath.PlayerToolPath);
		updateField.Add("PlayerTools",xmlDoc.OuterXml);
		
		// Only whether DataReturn is non-null affects the choice between UPDATE and INSERT below.
		form.AddField("statement","SELECT 'ShopToolDataPath' FROM user_profiles WHERE fbid = '"+ EscapeSql(FacebookCL.me.fbid) + "'");
		form.AddField("dataBack","true");
		form.AddField("countColumn","false");
		WWW w = new WWW(webURL,form);
		yield return w;
		IDictionary result = MiniJSONDecode.Json.Deserialize(w.text) as IDictionary;
		form = new WWWForm();
		// A null result makes the indexer throw, and that case is handled as though no row exists,
		// so an INSERT is sent.
		try
		{
			if(result["DataReturn"] != null)
			{
				form.AddField("statement",CreateUpdateStatement("user_profiles",FacebookCL.me.fbid,updateField));
				form.AddField("dataBack","true");
				form.AddField("countColumn","false");
			}
			else
			{
				form.AddField("statement",CreateInsertStatement("user_profiles",FacebookCL.me.fbid,updateField));
				form.AddField("dataBack","true");
				form.AddField("countColumn","false");
			}
		}
		catch(NullReferenceException)
		{
			form.AddField("statement",CreateInsertStatement("user_profiles",FacebookCL.me.fbid,updateField));
			form.AddField("dataBack","true");
			form.AddField("countColumn","false");
		}
		w = new WWW(webURL,form);
		yield return w;
		if(callBack != null)
			callBack.Call(new object[0]);
	}
	/// <summary>
	/// i counts fields, so when it reaches Count the value closes without a comma. For {A:x, B:y}
	/// the result is UPDATE t SET A = 'x', B = 'y' WHERE fbid = 'id'. Only values and the id are
	/// escaped.
	/// </summary>
	public virtual string CreateUpdateStatement(string table, string fbid, Dictionary<string, string> updateField)
	{
		string myCommand = "UPDATE " + table + " SET ";
		int i = 1;
		foreach(KeyValuePair<string,string> field in updateField)
		{
			myCommand += field.Key + " = '" + EscapeSql(field.Value) + (i >= updateField.Count ? "' " : "', ");
			i += 1;
		}
		myCommand += "WHERE fbid = '" + EscapeSql(fbid) + "'";
		return myCommand;
	}
	public virtual string CreateInsertStatement(string table, string fbid, Dictionary<string, string> insertField)
	{
		// The column list and the value loop both follow the dictionary's enumeration order, so
		// they line up. For {A:x} the result is INSERT INTO t (fbid, A) VALUES( 'id','x' ).
		string myCommand = "INSERT INTO " + table + " (fbid, " + String.Join(", ", insertField.Keys) + ") VALUES( '" + EscapeSql(fbid) + "'," ;
		int i = 1;
		foreach(KeyValuePair<string,string> field in insertField)
		{
			myCommand += "'" + EscapeSql(field.Value) + (i >= insertField.Count ? "' " : "', ");
			++i;
		}
		myCommand += ")";
		return myCommand;
	}
	private static string EscapeSql(string value)
	{
		if(value == null)
			return value;
		// For example, O'B\ becomes O''B\\. A null value is returned unchanged.
		return value.Replace("\\", "\\\\").Replace("'", "''");
	}
	public virtual IEnumerator SendUserVisit(FacebookUser user)
	{
		string webURL = "http://game-backend.example/api/visit";
		WWWForm form = new WWWForm();
		form.AddField("from",FacebookCL.me.fbid);
		form.AddField("to",user.fbid);
		WWW w = new WWW(webURL,form);
		yield return w;
	}
	public virtual IEnumerator LoadUserPicture(FacebookUser user)
	{
		// onLoading is true from the start of the request until the texture is assigned.
		user.onLoading = true;
		string webURL = "http://graph.facebook.com/" + user.fbid + "/picture?width=100&height=100";
		WWW w = new WWW(webURL);
		yield return w;
		user.display = w.texture;
		user.onLoading = false;
	}
	public virtual IEnumerator LoadFriends(Boo.Lang.ICallable callBack)
	{
		Debug.Log("Try to load friends");
		string webURL = "http://game-backend.example/data-handler.php";
		WWWForm form = new WWWForm();
		form.AddField("statement","SELECT fbid from user_profiles where fbid != '"+ EscapeSql(FacebookCL.me.fbid) + "'");
		form.AddField("dataBack","true");
		form.AddField("countColumn","false");
		WWW w = new WWW(webURL,form);
		yield return w;
		IDictionary result = MiniJSONDecode.Json.Deserialize(w.text) as IDictionary;
		IList rows = result != null ? result["DataReturn"] as IList : null;
		if(rows != null)
		foreach(object o in rows)
		{
			IDictionary row = (IDictionary) o;
			FacebookUser user = new FacebookUser();
			user.fbid = (string) row["fbid"];
			// Each id is added to the static list at once. Names arrive later, possibly after the
			// callback has already run.
			FriendListGUI.userList.Add(user);
			this.StartCoroutine(FindFriendName(user));
		}
		if(callBack != null)
			callBack.Call(new object[0]);
	}
	public virtual IEnumerator FindFriendName(FacebookUser user)
	{
		string webURL = "http://graph.facebook.com/" + user.fbid;
		WWW w = new WWW(webURL);
		yield return w;
		// Takes the second comma-separated piece of the reply and keeps the text between its first
		// :" and its last quote. For example, {"id":"1","name":"Ann"} gives "name":"Ann" and then
		// Ann, so the name must be the second field.
		user.name = w.text.Split(',')[1];
		user.name = user.name.Substring(user.name.IndexOf(":\"") + 2, user.name.LastIndexOf("\"") - (user.name.IndexOf(":\"") + 2));
	}
}
