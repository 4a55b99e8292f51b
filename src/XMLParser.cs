using UnityEngine;
using System.Xml;

public class XMLParser : MonoBehaviour {

	// Use this for initialization
	void Start () {
		TextAsset asset = (TextAsset) Resources.Load("product");
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);
		
		// Only the first SurvivalMode/Level match is read; each child's text is logged.
		XmlNode level = doc.SelectNodes("SurvivalMode/Level")[0];
		for (int i = 0; i < level.ChildNodes.Count; i++) {
			Debug.Log("-"+level.ChildNodes.Item(i).InnerText);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
