/*
 * Places four card objects from saved or bundled coordinates and opens another scene when its
 * button is pressed. Start reads a manual flag and a position number from Prefs under id. Manual
 * mode reads four X/Y pairs saved for that position. Otherwise LoadXML collects matching entries
 * from the positions resource. Both paths map a point (x, y) to localPosition (-y*0.23,
 * x*0.32-0.4).
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrepareCardPositions : MonoBehaviour
{
	public string id;
	public int position;
	public bool isManual;
	public BtnSystem selectBtn;
	public List<Vector3> vecObjList;
	public List<GameObject> ObjList;
	public string sceneToLoadFromPositions;

	void Start ()
	{
		
		isManual = Prefs.GetBool(id + "Manual");
		position = Prefs.GetInt(id);

		if(isManual) {
			// загружаем ручные позиции 
			if(Prefs.GetBool("isSavePos" + "_" + position) == true) {
				// Saved keys are numbered 1 to 4, so index i-1 picks the object; with X=1 and Y=2
				// the object goes to (-0.46, -0.08).
				for(int i = 1; i < 5; i++) {
					float xp = Prefs.GetFloat("pos" + "_" + position + "_" + "X" + "_" + i);
					float yp = Prefs.GetFloat("pos" + "_" + position + "_" + "Y" + "_" + i);
					ObjList[i-1].transform.localPosition = new Vector2(-yp * 0.23f, xp * 0.32f - 0.4f);
				}
			}
		} else {
			// загружаем автопозиции
			LoadXML();
			// Needs at least four matching entries in vecObjList and four objects in ObjList.
			for(int i = 0; i < 4; i++) {
				float xp = vecObjList[i].x;
				float yp = vecObjList[i].y;
				ObjList[i].transform.localPosition = new Vector2(-yp * 0.23f, xp * 0.32f - 0.4f);
			}
		}

		// подключаемся к кнопке
		selectBtn.OnPress += OnPress;
	}

	// загружаем автопозиции
	void LoadXML() {
		var xmlScripts = Resources.Load<TextAsset>("positions");
		string xmlScriptsdata = xmlScripts.ToString();
				
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlScriptsdata);

		XmlTextReader reader = new XmlTextReader(new StringReader(xmlScriptsdata));
		while(reader.Read()) {
			if (reader.Name == "pos") {
				string id = reader.GetAttribute("id");
				int pos = int.Parse(reader.GetAttribute("pos"));
				// Only elements whose pos attribute equals the position read in Start are kept, in
				// document order.
				if(pos == position) {
					Vector2 spawn = new Vector2(float.Parse(reader.GetAttribute("x"), CultureInfo.InvariantCulture), float.Parse(reader.GetAttribute("y"), CultureInfo.InvariantCulture));
					// Entries with pos below 8 are doubled before the mapping, e.g. (1.5, 2)
					// becomes (3, 4).
					if(pos < 8) spawn *= 2.0f;
					vecObjList.Add(spawn);
				}
			}
		}
	}

	void OnPress() {
		poshop.idToPrepare = id;
		poshop.selectToPrepare = true;
		if(mt.sreturn == null) {
			mt.sreturn = new List<string>();
		}
		// The current scene name is appended so a later screen can return to it.
		mt.sreturn.Add(Application.loadedLevelName);
		SceneManager.LoadScene(sceneToLoadFromPositions);
	}
	
	void Update ()
	{


	}
}
