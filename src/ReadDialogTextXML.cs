using UnityEngine;
using System.Xml;

/// <summary>
/// The texts the shops, help signs, time and Facebook alerts show, read from the dialog-text file
/// of Localization.language; each child of its root is named after the field it fills.
/// </summary>
[System.Serializable]
public class ReadDialogTextXML : MonoBehaviour
{
	public string tNoMon, tThank, tThankGift, tThankDecor, tSell, tScare, tDogHo, tBag01, tBag02;
	public string tEndDay, tEgg, tAskSkip;
	public string tTool, tSeed, tFact, tCoop, tWare, tHome, tWell, tMine, tGift;
	public string buyCornX10, buyLongbeanX10, buyCalabashX10, buyKaleX10, buyChilliX10;
	public string buyEggplantX10, buyLettuceX10, buyTomatoX10, buyCarrotX10;
	public string alertFBConnect, alertFBFail, alertFBPostImg, alertFBPostImgFail;

	public virtual void Awake()
	{
		TextAsset txtAsset = (TextAsset)Resources.Load("XML/GameSetting/Lang/DialogText_" + Localization.language);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txtAsset.text);
		foreach (XmlNode node in xmlDoc.FirstChild.ChildNodes)
			GetType().GetField(node.Name).SetValue(this, Localization.calculateSymbol(node.InnerText));
	}
}
