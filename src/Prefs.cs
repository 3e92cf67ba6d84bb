/*
 * Keeps a key/value store on top of PrefsCrypt and queues each non-local change as a numbered
 * record for sending to the server. Every non-local Set call writes the value locally first. It
 * then builds an SFSObject holding type, id, key and value and hands it to AddPref. AddPref
 * appends the record and saves the whole queue to PlayerPrefs under "PrefsList" as an XML list of
 * JSON strings. Awake reloads that queue. Update then sends the head record through fox.Instance
 * every 30 seconds while connected and logged in, until RemovePref with the matching id drops it.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using Sfs2X.Entities;
using Newtonsoft.Json;

public class Prefs : MonoBehaviour
{
	static Prefs Instance_ = null;
	[SerializeField]
	private List<string> prefsJsons = new List<string>();
	/// <summary>
	/// The pending queue, oldest first. Update only ever sends prefs[0].
	/// </summary>
	public List<SFSObject> prefs;
	int id_;
	public int id 
	{
		get { return id_; }
		set { 
			id_ = value;
			// The counter is saved with isLocal true so that saving it queues no record of its
			// own. The non-local path increments id again, so it would recurse through this
			// setter.
			Prefs.SetInt ("idPref",value,true);
		}
	}
	public float timeOut;
	public static Prefs Instance
	{
		get
		{
			if( Instance_ == null )
			{
				// Unity runs Awake inside AddComponent, so the queue and counter are already
				// loaded when Instance returns.
				Prefs resource = new GameObject( "Prefs" ).AddComponent<Prefs>();
				Instance_ = resource.GetComponent<Prefs>();
			}
			return Instance_;
		}
	}

	public void AddPref(SFSObject pref)
	{
		// Update locks the same list. The queue is read and rewritten under that one lock.
		lock (prefs) 
		{
			prefs.Add (pref);
			// The whole queue is reserialized on every add, so each save writes all n records, not
			// just the new one.
			XmlSerializer prefsListSerializer = new XmlSerializer(typeof(List<string>) );
			StringWriter prefsListWriter = new StringWriter();
			prefsJsons.Clear ();
			foreach ( var p in prefs )
			{
				prefsJsons.Add(p.ToJson ());
			}
			prefsListSerializer.Serialize(prefsListWriter, prefsJsons );
			PlayerPrefs.SetString("PrefsList", prefsListWriter.ToString() );
		}

	}
	public void RemovePref(int id)
	{
		lock (prefs) 
		{
			SFSObject remove = null;
			foreach ( var p in prefs )
			{
				if (p.GetInt ("id") == id) 
				{
					remove = p;
					break;
				}
			}

			if (remove!=null) 
			{
				prefs.Remove (remove);
				// Resetting the deadline lets Update send the next queued record without waiting
				// out the rest of the 30 seconds.
				timeOut = 0;
				XmlSerializer prefsListSerializer = new XmlSerializer(typeof(List<string>) );
				StringWriter prefsListWriter = new StringWriter();
				prefsJsons.Clear ();
				foreach ( var p in prefs )
				{
					prefsJsons.Add(p.ToJson ());
				}
				prefsListSerializer.Serialize(prefsListWriter, prefsJsons );
				PlayerPrefs.SetString("PrefsList", prefsListWriter.ToString() );
			}
		}
	}
	public void Clear()
	{
		lock (prefs) 
		{
			prefs.Clear();
			// The empty string makes Awake skip deserializing on the next launch, since it checks
			// Length > 0.
			PlayerPrefs.SetString("PrefsList", string.Empty);
		}
	}
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		// Restoring the counter keeps numbering going across runs. If 41 was stored, the next
		// queued record gets id 42.
		id = GetInt ("idPref");
		prefs = new List<SFSObject> ();
		string deletedList = GetString ("PrefsList");
		if ( deletedList.Length > 0 )
		{
			XmlSerializer deletedListSerializer = new XmlSerializer(typeof(List<string>) );
			XmlTextReader deletedListXmlReader = new XmlTextReader( new StringReader(deletedList) );
			// With no resolver, the reader does not fetch external resources named in the stored
			// text.
			deletedListXmlReader.XmlResolver = null;
			List<string> list = deletedListSerializer.Deserialize( deletedListXmlReader ) as List<string>;
			foreach (string pref in list) 
			{
				var pr =  SFSObject.NewFromJsonData (pref) as SFSObject;
				// The JSON round trip brings float values back as DOUBLE. They are parsed back
				// into a float so the record keeps its float type. If parsing fails, TryParse
				// leaves 0 as the value.
				if (pr.GetData ("value").Type == (byte)SFSDataType.DOUBLE) 
				{
					float value = 0;
					float.TryParse (pr.GetData ("value").Data.ToString (), out value);
					pr.PutFloat ("value", value);
				}
				prefs.Add (pr);
			}
		}
		print ("Prefs Count:" + prefs.Count);
	}
	void Start ()
	{
		
	}
	
	void Update ()
	{
		lock (prefs) 
		{
          
			if (fox.Instance!=null)
            {
                if (fox.isConnnected)
                {
                    if (fox.isLogin)
                    {
                        if (prefs.Count > 0)
                        {
                            // The head record is resent every 30 seconds until RemovePref takes it
                            // out. Later records wait behind it.
                            if (Time.time > timeOut)
                            {
                                timeOut = Time.time + 30f;
                                fox.Instance.SendPref(prefs[0]);
                            }
                        }
                    }
                }
            }
        }
	}
	public static void SetInt(string key,int value)
	{
		PrefsCrypt.SetInt (key,value);
		SFSObject pref = new SFSObject ();
		pref.PutUtfString ("type", "int");
		// Incrementing goes through the id setter, which also stores the new counter locally.
		Prefs.Instance.id += 1;
		pref.PutInt ("id", Prefs.Instance.id);
		pref.PutUtfString ("key", key);
		pref.PutInt ("value", value);
		Prefs.Instance.AddPref (pref);
	}
	public static void SetInt(string key,int value,  bool isLocal)
	{
		if (isLocal) 
		{
			PrefsCrypt.SetInt (key,value);
		}
		else 
		{
			SetInt (key, value);
		}
	}
	public static int GetInt(string key)
	{
		return PrefsCrypt.GetInt (key);
	}

	public static void SetString(string key,string value)
	{
		PrefsCrypt.SetString (key,value);
		SFSObject pref = new SFSObject ();
		pref.PutUtfString ("type", "string");
		Prefs.Instance.id += 1;
		pref.PutInt ("id", Prefs.Instance.id);
		pref.PutUtfString ("key", key);
		pref.PutUtfString ("value", value);
		Prefs.Instance.AddPref (pref);
	}
	public static void SetString(string key,string value,  bool isLocal)
	{
		if (isLocal) 
		{
			PrefsCrypt.SetString (key,value);
		}
		else 
		{
			SetString (key, value);
		}
	}
	public static string GetString(string key)
	{
		return PrefsCrypt.GetString (key);
	}

	public static void SetFloat(string key,float value)
	{
		PrefsCrypt.SetFloat (key,value);
		SFSObject pref = new SFSObject ();
		pref.PutUtfString ("type", "float");
		Prefs.Instance.id += 1;
		pref.PutInt ("id", Prefs.Instance.id);
		pref.PutUtfString ("key", key);
		// Rounding applies only to the queued copy. The local store keeps the unrounded value, so
		// 1.23456 is saved locally as is but queued as 1.2346.
		value = (float)Math.Round (value, 4);
		pref.PutFloat ("value",value);
		Prefs.Instance.AddPref (pref);
	}
	public static void SetFloat(string key,float value, bool isLocal)
	{
		if (isLocal) 
		{
			PrefsCrypt.SetFloat (key,value);
		}
		else 
		{
			SetFloat(key, value);
		}
	}
	public static float GetFloat(string key)
	{
		return PrefsCrypt.GetFloat (key);
	}

	public static void SetBool(string key,bool value)
	{
		PrefsCrypt.SetBool (key,value);
		SFSObject pref = new SFSObject ();
		pref.PutUtfString ("type", "bool");
		Prefs.Instance.id += 1;
		pref.PutInt ("id", Prefs.Instance.id);
		pref.PutUtfString ("key", key);
		pref.PutBool ("value", value);
		Prefs.Instance.AddPref (pref);
	}
	public static void SetBool(string key,bool value, bool isLocal)
	{
		if (isLocal) 
		{
			PrefsCrypt.SetBool (key,value);
		}
		else 
		{
			SetBool(key, value);
		}
	}
	public static bool GetBool(string key)
	{
		return PrefsCrypt.GetBool (key);
	}

	public static void DeleteAll()
	{
		// Empties the queue, then erases every PlayerPrefs key. The in-memory id counter keeps its
		// current value.
		Instance.Clear ();
		PlayerPrefs.DeleteAll ();
	}
}
