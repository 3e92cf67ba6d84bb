using System.Collections.Generic;
using UnityEngine;

public class ControlManager : MonoBehaviour
{
    public static ControlManager Instance;

    public List<fishka> players;
    private fishka selectPlayer;
    public float minDistToTake = 3;

    public float maxDistance = 2f;
    private Vector3 startPos;

    public AudioClip audio_click;
    public HintSystem hintSystem;
    public KickButtons kickButtons;

    private void Awake() => Instance = this;

    private void Update()
    {
        Vector3 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if ((double)vector.x > -8.1700000762939453 && (double)vector.x < 8.1700000762939453 && ((double)vector.y > -5.1199998855590820 && (double)vector.y < 4.0900001525878906 && Input.GetMouseButtonDown(0)) && !mt.cliclLock && ((Object)mt.mscript == (Object)null || ((Object)mt.mscript != (Object)null && !chatsystem.Instance.isShow && (!mt.mscript.lobb.gameObject.activeSelf && !mt.mscript.EndLevel.gameObject.activeSelf))))
        {
            selectPlayer = null;
            startPos = vector;
            float num = float.MaxValue;
            foreach (fishka player in players)
            {
                float distTouch = Vector2.Distance((Vector2)player.transform.position, (Vector2)vector);
                if ((double)distTouch < num && (double)distTouch <= minDistToTake)
                {
                    selectPlayer = player;
                    if ((Object)selectPlayer != (Object)null)
                        startPos = selectPlayer.transform.position;
                    num = distTouch;
                    PlaySound2DPoint.Create("Click", audio_click, 0.5f, false, false);
                }
                if (IsTry(player))
                    player.UpdateControl();
            }
        }
        if ((Object)selectPlayer != (Object)null && IsTry(selectPlayer))
            selectPlayer.SetActive();
        if (Input.GetMouseButtonUp(0))
        {
            if ((Object)selectPlayer != (Object)null && IsTry(selectPlayer))
            {
                float distTouch = Vector2.Distance((Vector2)vector, (Vector2)startPos);
                if (!selectPlayer.SetKick(distTouch, mt.Angle2(vector, startPos, 0) + 180f))
                {
                    selectPlayer.DisableSelect();
                    if ((Object)hintSystem != (Object)null)
                        hintSystem.Hide();
                }
            }
            selectPlayer = null;
        }
        if ((Object)selectPlayer != (Object)null && IsTry(selectPlayer))
        {
            float distTouch = Vector2.Distance((Vector2)vector, (Vector2)startPos);
            float angle = mt.Angle2(vector, startPos, 1) + 90f;
            selectPlayer.SetArrow(Mathf.Min(distTouch, maxDistance), angle);
            if ((Object)hintSystem != (Object)null)
            {
                if ((Object)kickButtons != (Object)null && kickButtons.isBack)
                    angle += 180f;
                hintSystem.Hit(distTouch, angle, selectPlayer.transform);
            }
        }
        if (!Input.GetMouseButton(0))
        {
            foreach (fishka player in players)
            {
                if (IsTry(player))
                {
                    player.DisableSelect();
                    if ((Object)hintSystem != (Object)null)
                        hintSystem.Hide();
                }
            }
        }
        else if ((Object)selectPlayer != (Object)null && IsTry(selectPlayer))
        {
            float distTouch = Vector2.Distance((Vector2)vector, (Vector2)startPos);
            float angle = mt.Angle2(vector, startPos, 1) + 90f;
            selectPlayer.UpdateSelected(Mathf.Min(distTouch, maxDistance), angle);
        }
        foreach (fishka player in players)
        {
            if (IsTry(player))
                player.UpdateControl();
        }
    }


    public void Turn()
    {
        if ((Object)hintSystem == (Object)null)
            return;
        hintSystem.Hide();
    }

    private bool IsTry(fishka player)
    {
        if ((Object)player == (Object)null)
            return false;
        if (mt.player == player.player && mt.player == mt.eplayer.player1 && (!mt.findVel && !mt.kick))
            return true;
        return mt.player == player.player && mt.player == mt.eplayer.player2 && (!mt.findVel && !mt.kick) && mt.mode == gameModes.emodes.twoplayers;
    }
}
