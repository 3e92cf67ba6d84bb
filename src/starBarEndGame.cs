/*
 * End-of-level reward panel. Set computes a coin bonus from the bid and the stars collected, and
 * lights the stars in turn through delayed Invoke calls. The button plays a Unity Ads video and
 * grants the coins only when it finishes.
 */
using UnityEngine.Advertisements;

using UnityEngine;

public class starBarEndGame : MonoBehaviour
{
    public GameObject content;
    public SpriteRenderer[] stars;
    public TextMesh countCoinsText;
    public int countCoins;
    public BtnSystem btnAds;

    private void Start() => btnAds.OnPress += () => OnPress();

    private void OnPress()
    {
        if (!Advertisement.IsReady())
            return;
        Advertisement.Show(new ShowOptions()
        {
            resultCallback = (callback) => CallbackAdver(callback)
        });
    }

    private void CallbackAdver(ShowResult result)
    {
        // A skipped or failed ad pays nothing; hiding the content after payment prevents a second
        // claim.
        if (result != ShowResult.Finished)
            return;
        mt.AddMoney(countCoins);
        content.SetActive(false);
    }

    private void OnEnable() => content.SetActive(false);

    public void Set(int bid)
    {
        content.SetActive(false);
        countCoins = 0;
        // In championship mode, the panel stays hidden and the bonus is zero.
        if (mt.mode == gameModes.emodes.champ || mt.fmode == gameModes.emodes.champ)
            return;
        stars[0].color = new Color32(0, 0, 0, 255);
        stars[1].color = new Color32(0, 0, 0, 255);
        stars[2].color = new Color32(0, 0, 0, 255);
        if (starBar.instance.starsCount == 1)
        {
            Invoke("FlashStar1", 1f);
            // One, two or three stars pay 25%, 50% or 75% of the bid, truncated. For example, bid
            // 1000 with two stars gives 500, and the result is capped at 10000.
            countCoins = (int) (bid * 0.25);
        }
        if (starBar.instance.starsCount == 2)
        {
            Invoke("FlashStar1", 1f);
            Invoke("FlashStar2", 1.5f);
            countCoins = (int) (bid * 0.5);
        }
        if (starBar.instance.starsCount == 3)
        {
            Invoke("FlashStar1", 0.5f);
            Invoke("FlashStar2", 1f);
            Invoke("FlashStar3", 1.5f);
            countCoins = (int) (bid * 0.75);
        }
        if (countCoins > 10000)
            countCoins = 10000;
        countCoinsText.text = countCoins.ToString();
        // The panel appears only when at least one star was collected.
        if (starBar.instance.starsCount <= 0)
            return;
        content.SetActive(true);
    }

    private void FlashStar1() => stars[0].color = new Color32(255, 255, 255, 255);

    private void FlashStar2() => stars[1].color = new Color32(255, 255, 255, 255);

    private void FlashStar3() => stars[2].color = new Color32(255, 255, 255, 255);
}
