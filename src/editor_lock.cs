/*
 * At start, locks a button and shows a lock object for users below level 8, but unlocks both when
 * the saved editor_lock preference equals 1.
 */
using UnityEngine;

public class editor_lock : MonoBehaviour
{
    public button but;
    public GameObject loc;

    private void Start()
    {
        if (mt.user1.level < 8)
        {
            but.enabled = false;
            loc.SetActive(true);
        }
        if (PlayerPrefs.GetInt("editor_lock") == 0 && mt.user1.level < 8)
        {
            but.enabled = false;
            loc.SetActive(true);
        }
        // At level 7, a flag of 0 returns here and stays locked, while a flag of 1 falls through
        // and unlocks.
        if (PlayerPrefs.GetInt("editor_lock") != 1 && mt.user1.level < 8)
            return;
        but.enabled = true;
        loc.SetActive(false);
    }

    private void Update()
    {
    }
}
