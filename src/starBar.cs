/*
 * Tracks the stars collected in a level. Spawn places a collectible star away from the ball.
 * PickupStar launches a curvePathSeek flight to the next unlit icon, and AddStar lights that icon
 * and pays experience when the flight arrives. Awake stores the component in instance.
 */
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
        // Lights the icon at the current count when it is in range, then increments the count.
        // Stars one to three give 5, 10 and 20 experience, and a new star spawns only while fewer
        // than three are held.
        if (starsCount <= starsObj.Length - 1 && starsCount >= 0)
            starsObj[starsCount].color = new Color32(255, 255, 255, 255);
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
        // Returns the next unlit icon's position, or zero once all icons are lit.
        return starsCount > starsObj.Length - 1 || starsCount < 0 ? Vector3.zero : starsObj[starsCount].gameObject.transform.position;
    }

    public void Spawn()
    {
        bool farFromBall = false;
        Vector3 pos = Vector3.zero;
        // Retries random points in the x range p1..p2 and y range p1..p3 until one is more than 3
        // units from the ball.
        while (!farFromBall)
        {
            pos = new Vector3(Random.Range(p1.x, p2.x), Random.Range(p1.y, p3.y));
            if (Vector2.Distance(pos, mt.mscript.ball.transform.position) > 3f)
                farFromBall = true;
        }
        Object.Instantiate(star, pos, Quaternion.identity).name = "starBonus";
    }

    public void ResetSystem()
    {
        starsCount = 0;
        // Indexes icons 0 to 2 directly, so at least three icons must be assigned.
        starsObj[0].color = new Color32(0, 0, 0, 255);
        starsObj[1].color = new Color32(0, 0, 0, 255);
        starsObj[2].color = new Color32(0, 0, 0, 255);
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("star");
        for (int index = 0; index < objectsWithTag.Length; ++index)
            Object.DestroyObject(objectsWithTag[index]);
        Spawn();
    }

    public void PickupStar(GameObject starObj)
    {
        GameObject pickUpStar = Object.Instantiate(pickUpStarPref, starObj.transform.position, Quaternion.identity);
        pickUpStar.GetComponent<SpriteRenderer>().sortingLayerName = "help";
        pickUpStar.GetComponent<curvePathSeek>().Init();
        // The target is the icon position at pickup time.
        pickUpStar.GetComponent<curvePathSeek>().SetPoints(starObj.transform.position, GetPosition());
    }

    private void Awake() => instance = GetComponent<starBar>();

    private void Start()
    {
    }

    private void Update()
    {
    }
}
