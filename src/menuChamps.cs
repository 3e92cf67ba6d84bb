/*
 * Sets the state of the championship buttons from the server's score reply. Start resets
 * mt.champIDOpen to 0, subscribes OnGetScore and requests the score for championship 0.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class menuChamps : MonoBehaviour {
    public openChamp[] ids;
    // Use this for initialization
    void Start()
    {
        if (mt.fox != null)
        {
            mt.champIDOpen = 0;
            mt.fox.OnGetScore += OnGetScore;
            fox.GetScoreChamp(mt.champIDOpen);
        }
    }

    void OnDestroy()
    {
        if (mt.fox)
        {

            mt.fox.OnGetScore -= OnGetScore;
        }
    }

    void OnGetScore(SFSObject res)
    {
        // Unsubscribes at once, so only the first reply is handled; OnDestroy removes the handler
        // again in case no reply arrived.
        mt.fox.OnGetScore -= OnGetScore;
        int id = res.GetInt("id");
        // An id of 0 opens every button with state 0; any other id closes all buttons with state 2
        // and then reopens the one whose id matches with state 1.
        if (id == 0)
        {
            foreach (openChamp spr in ids)
            {
                spr.isOpenChamp = true;
                spr.SetButton(0);
            }
        }
        else
        {
            foreach (openChamp spr in ids)
            {
                spr.isCloseChamp = true;
                spr.isOpenChamp = false;
                spr.SetButton(2);

                if (spr.id == id)
                {
                    spr.isOpenChamp = true;
                    spr.isCloseChamp = false;
                    spr.SetButton(1);
                }
            }
        }
        if (res.GetBool("isMember"))
        {
            // For a member, the championship id comes from the nested "time" object and is
            // printed.
            int champ = res.GetSFSObject("time").GetInt("id");
            print(champ);
            foreach (openChamp spr in ids)
            {
                if (spr.id == champ)
                {
                    break;
                }
            }
        }


    }

    // Update is called once per frame
    void Update () {
	
	}
}
