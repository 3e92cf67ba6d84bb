/*
 * Keeps a list of named countdowns in one lazily created object that survives scene loads. Each
 * countdown stores its end as an absolute seconds value, and the whole list is stored as XML in
 * PlayerPrefs. Update polls at most every half second, marks expired entries ended, raises OnTimer
 * and purges removed entries, and the public accessors call it first.
 */
using UnityEngine;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.IO;

public class Timer : MonoBehaviour
{
	static Timer Instance_ = null;
    
    [SelectionBaseAttribute]
    public class timer
    {
        [SerializeField]
        public string id;
        [SerializeField]
        public double time;
        [SerializeField]
        public bool isEnded;
        [SerializeField]
        public bool isRemoved;

        timer()
        {

        }
        public timer(string id, int seconds)
        {
            this.id = id;
            // Stores the end moment as total seconds since tick zero plus the duration, so later
            // comparisons with the same expression still hold after a reload.
            time = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds + seconds;
        }
        public void Remove()
        {
            // Clearing the id hides the entry from GetTimer and lets AddTimer reuse the id before
            // Update purges it.
            id = string.Empty;
            isRemoved = true;
        }
        public int GetSeconds()
        {
            // Truncates toward zero and goes negative after expiry; for example, time 1000.7 with
            // now 1000.2 gives 0.
            return (int)(time - TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds);
        }
    }
    [SerializeField]
   	public List<timer> timers = new List<timer>();
    /// <summary>
    /// Starts as an empty delegate so Update can invoke it without a null check.
    /// </summary>
    public System.Action<timer> OnTimer = new System.Action<timer>(a => { });

    bool init = false;
    double timerSeconds = 0;

    public static Timer Instance
	{
		get
		{
			if( Instance_ == null )
			{
				// The first access builds a new GameObject, whose Awake keeps it across scenes and
				// loads saved timers.
				Timer resource = new GameObject ("Timers").AddComponent<Timer>();
				Instance_ = resource.GetComponent<Timer>();

				
			}
			return Instance_;
		}
	}

	void Awake()
	{
			DontDestroyOnLoad(gameObject);
			Init ();
		
	}
	
	void OnDestroy()
	{
		Close ();
	}
	public void Init()
	{
		if (!init) 
		{
            init = true;
              LoadList();
           
		}
	}
	
	public void Close()
	{
		if (init) 
		{
			
				init = false;
           
		}
		
	}
	
	
	/// <summary>
	/// Returns null without adding when any entry already has this id; otherwise it creates, stores
	/// and saves the new timer.
	/// </summary>
	public timer AddTimer(string id,int seconds)
	{

        Update();
        timer t = null;
		lock(timers)
		{
			bool isTimer = false;
			foreach(timer timer in timers)
			{
				if(timer.id==id)
				{
						isTimer  = true;
				}
			}
			
			if(!isTimer)
			{
				t = new timer(id,seconds);
				timers.Add(t);
                SaveList();
            }
			
		}
        return t;
	}
	
	
	void LoadList()
	{
		lock(timers)
		{
			string deletedList = PlayerPrefs.GetString ("TimersListBinary");
			// An empty or missing key keeps the current list, and the null XmlResolver stops
			// external references in the stored XML from being fetched.
			if ( deletedList.Length > 0 )
			{
					XmlSerializer deletedListSerializer = new XmlSerializer(typeof(List<timer>) );
					XmlTextReader deletedListXmlReader = new XmlTextReader( new StringReader(deletedList) );
					deletedListXmlReader.XmlResolver = null;
					timers = deletedListSerializer.Deserialize( deletedListXmlReader ) as List<timer>;
				
			}
            SaveList();
            
        }
	}
	void SaveList()
	{
		lock(timers)
		{
			XmlSerializer deletedListSerializer = new XmlSerializer(typeof(List<timer>) );
			StringWriter deletedListWriter = new StringWriter();
			deletedListSerializer.Serialize(deletedListWriter, timers );
			PlayerPrefs.SetString("TimersListBinary", deletedListWriter.ToString() );
        }
	}
	//просмотр списка каждые полсекунды и отправка таймера что акончен для обработки геймом
	void Update ()
	{
        
        // timerSeconds advances only while init is set, so before Init or after Close the purge
        // and save run on every call.
        if (timerSeconds <= TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds)
        {
            if (init)
            {
            
                lock(timers)
                {
                    foreach (timer timer in timers)
                    {
                        if (timer.time <= TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds && !timer.isEnded)
                        {
                            timer.isEnded = true;
                            OnTimer(timer);
                        }
                    }
                    timerSeconds = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds + 0.5f;
                }
            }
            lock (timers)
            {
                for (int i = timers.Count - 1; i >= 0; i--)
                {
                    if (timers[i].isRemoved)
                    {
                        timers.RemoveAt(i);
                    }
                }
                SaveList();
            }
        }
    }

    public timer GetTimer(string id)
    {
        Update();
        timer timerGet = null;
        // If several entries share the id, the last one wins; the result is null when none match.
        foreach (var item in timers)
        {
            if (item.id == id)
            {
              
                timerGet = item;
            }
        }
        return timerGet;
    }
    public void RemoveTimer(string id)
    {
        Update();
        lock (timers)
        {
            timer timerGet = null;
            
            foreach (var item in timers)
            {
                if (item.id == id)
                {
                    timerGet = item;
                }
            }
            if (timerGet != null)
            {
                // Only flags the entry, which leaves the list on a later Update pass.
                timerGet.Remove();
            }
        }

    }

    public List<timer> GetTimers()
    {
        return timers;
    }
}
