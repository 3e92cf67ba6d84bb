using UnityEngine;

public class starBar : MonoBehaviour
{
    public static starBar instance;
    public SpriteRenderer[] starsObj;
    public int starsCount;
    public GameObject star;
    public GameObject pickUpStarPref;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;
    public Vector3 p4;
    private bool first;

    public void AddStar()
    {
        if (starsCount <= starsObj.Length - 1 && starsCount >= 0)
            starsObj[starsCount].color = (Color) new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        ++starsCount;
        if (starsCount < 3)
            Spawn();
        if (starsCount == 1)
            mt.AddExp(5);
        if (starsCount == 2)
            mt.AddExp(10);
        if (starsCount != 3)
            return;
        mt.AddExp(20);
    }

    public Vector3 GetPosition()
    {
        Vector3 position = starsCount > starsObj.Length - 1 || starsCount < 0 ? Vector3.zero : starsObj[starsCount].gameObject.transform.position;
        return position;
    }

    public void Spawn()
    {
        bool flag = false;
        Vector3 zero = Vector3.zero;
        while (!flag)
        {
            zero = new Vector3(Random.Range(p1.x, p2.x), Random.Range(p1.y, p3.y));
            if ((double) Vector2.Distance((Vector2) zero, (Vector2) mt.mscript.ball.transform.position) > 3.0)
                flag = true;
        }
        Object.Instantiate(star, zero, Quaternion.identity).name = "starBonus";
    }

    public void ResetSystem()
    {
        starsCount = 0;
        starsObj[0].color = (Color) new Color32((byte) 0, (byte) 0, (byte) 0, byte.MaxValue);
        starsObj[1].color = (Color) new Color32((byte) 0, (byte) 0, (byte) 0, byte.MaxValue);
        starsObj[2].color = (Color) new Color32((byte) 0, (byte) 0, (byte) 0, byte.MaxValue);
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("star");
        for (int index = 0; index < objectsWithTag.Length; ++index)
            Object.DestroyObject(objectsWithTag[index]);
        Spawn();
    }

    public void PickupStar(GameObject starObj)
    {
        GameObject gameObject = Object.Instantiate(pickUpStarPref, starObj.transform.position, Quaternion.identity);
        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "help";
        gameObject.GetComponent<curvePathSeek>().Init();
        gameObject.GetComponent<curvePathSeek>().SetPoints((Vector2)starObj.transform.position, (Vector2)GetPosition());
    }

    private void Awake() => instance = GetComponent<starBar>();

    private void Start()
    {
    }

    private void Update()
    {
    }
}
