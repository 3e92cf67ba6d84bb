/*
 * Shows a two-player lobby card before a match. Start fills slot 1 from mt.user1 and applies the
 * skin saved in PlayerPrefs. While isFind is false, Update keeps shuffling slot 2's sprites as a
 * searching effect. SetUser fills slot 2 from mt.user2, fires the "find" trigger and schedules
 * off, which shows the goals info panel and hides the object. Start must run before Update or
 * SetUser, because it assigns anim and msd.
 */
using UnityEngine;

//Скрипт - профиль в месте игры

public class lobby : MonoBehaviour {
    //Синглтон
    public static lobby             Instance;
    public SpriteRenderer           userIco1;//Иконка
    public TextMesh                 userName1;//Текст имени
    public TextMesh                 userLevel1;//Текст рейтинга
	public SpriteRenderer           userIco2;//Иконка
	public TextMesh                 userName2;//Текст имени
	public TextMesh                 userLevel2;//Текст рейтинга

    public TextMesh                 state;//Текст состяния операции (найден ,отправлено и т.п)

    public Animator                 anim;
    public bool                     isFind;//Найден ли пользователь

	public SpriteRenderer			bskin1,fskin1,bskin2,fskin2;
    MSD                             msd;

    public bool                     Dismiss;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        userLevel1.text = mt.user1.level.ToString();
        if(mt.user1.ico!=null)
            userIco1.sprite = mt.user1.ico;
        
        if(mt.user1.name!=string.Empty)
            userName1.text = mt.user1.name;
        // If no MSD exists in the scene, this line throws, and later skin calls have no sprite
        // source.
        msd = FindObjectOfType<MSD>().GetComponent<MSD>();

		// PlayerPrefs returns an empty string and 0 for missing keys; SetSkin then changes nothing
		// unless the stored pair matches a type and an in-range index.
		string typeskin = PlayerPrefs.GetString ("type_skin");

		int num_skin = PlayerPrefs.GetInt ("num_skin");
		SetSkin (typeskin, num_skin, fskin1, bskin1);
        
        isFind = false;
	}
    /// <summary>
    /// Установка профиля 2 игрока моделиование мечтания
    /// </summary>
    public void SetUser()
    {
        isFind = true;
        state.text = loc.get("startgame");
        anim.SetTrigger("find");
        // off is found by its name string, so renaming the method silently stops the lobby from
        // closing after 3 seconds.
        Invoke("off", 3f);
        userLevel2.text = mt.user2.level.ToString();
		if (mt.user2.ico != null)
			userIco2.sprite = mt.user2.ico;
		
		if (mt.user2.name != string.Empty)
			userName2.text = mt.user2.name;

		// A photo skin has no index, so both renderers get msd.PhotoNormal instead of a table
		// entry.
		if (mt.user2.typeskin != manager_skin.etype.photo.ToString()) {
			SetSkin(mt.user2.typeskin,mt.user2.numskin,fskin2,bskin2);
		} else {
			
			SetSkinFromSprite(msd.PhotoNormal,fskin2,bskin2);		
		}
    }

    /// <summary>
    /// Уход со сцены
    /// </summary>
    void off()
    {
        mt.mscript.gameInfoPanel.Show(loc.get("startGameInfoKick").Replace("%goals%",mt.maxGoals.ToString()), 3f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Имитация мечтания
    /// </summary>
	void Update()
	{
		if (!isFind) {
			// Swaps run on every 8th frame; at 60 fps that is about 7.5 per second.
			// Random.Range(int,int) excludes its upper bound, so indexes stay valid as long as
			// Flags is not empty.
			if (Time.frameCount % 8 == 0) {
				fskin2.sprite = msd.Flags [UnityEngine.Random.Range (0, msd.Flags.Length)];
				bskin2.sprite = msd.Flags [UnityEngine.Random.Range (0, msd.Flags.Length)];
			}
		}
	}
	/// <summary>
	/// Each branch applies only when type matches and 0 &lt;= num_skin &lt; the checked array's
	/// length; for example, "flags" with index 2 and 5 flags sets both renderers to Flags[2]. An
	/// unknown type or out-of-range index leaves both sprites unchanged.
	/// </summary>
	public void SetSkin(string type,int num_skin,SpriteRenderer forw,SpriteRenderer back)
	{
		if (type == manager_skin.etype.easy.ToString () && msd.Easy.Length > num_skin && num_skin > -1) {
			
			forw.sprite = msd.Easy[num_skin];
			back.sprite = msd.Easy[num_skin];
		}
		if (type == manager_skin.etype.flags.ToString () && msd.Flags.Length > num_skin && num_skin > -1) {
			
			forw.sprite = msd.Flags[num_skin];
			back.sprite = msd.Flags[num_skin];
		}
		// The bound is checked on PremiumS1 but PremiumS2 is read too, so PremiumS2 must be at
		// least as long.
		if (type == manager_skin.etype.premium.ToString () && msd.PremiumS1.Length > num_skin && num_skin > -1) {

			forw.sprite = msd.PremiumS1[num_skin];
			back.sprite = msd.PremiumS2[num_skin];
		}
		if (type == manager_skin.etype.pseudo.ToString () && msd.PseudoS1.Length > num_skin && num_skin > -1) {
		
			forw.sprite = msd.PseudoS1[num_skin];
			back.sprite = msd.PseudoS2[num_skin];
		}
		if (type == manager_skin.etype.d3D.ToString () && msd.S3dS1.Length > num_skin && num_skin > -1) {

			forw.sprite = msd.S3dS1[num_skin];
			back.sprite = msd.S3dS2[num_skin];
		}
		// The bound is checked on PrizeHeader while PrizeDown feeds the front renderer, so
		// PrizeDown must be at least as long.
		if (type == manager_skin.etype.prize.ToString () && msd.PrizeHeader.Length > num_skin && num_skin > -1) {
			
			forw.sprite = msd.PrizeDown[num_skin];
			back.sprite = msd.PrizeHeader[num_skin];
		}
	}
	public void SetSkinFromSprite(Sprite sprite,SpriteRenderer forw,SpriteRenderer back)
	{

			forw.sprite = sprite;
			back.sprite = sprite;
	}
    /// <summary>
    /// Отменен инвайт
    /// </summary>
    internal void DismissInvite()
    {
        state.text = "Друг отменил вызов";
        Dismiss = true;
    }
}
