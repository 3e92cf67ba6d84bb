/*
 * Turns mouse input into picking and kicking one of the player pieces. A press inside fixed world
 * bounds selects the nearest piece within minDistToTake. While the button is held, the drag from
 * the piece drives the arrow, the hint and the selection display. On release, the drag distance
 * and reversed angle go to SetKick. IsTry limits all of this to pieces of the side whose turn it
 * is while no kick or velocity search is running. Awake stores the component in Instance for
 * static access.
 */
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
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A press counts only inside x in (-8.17, 8.17) and y in (-5.12, 4.09), and only while
        // mt.cliclLock is off. When mt.mscript exists, the chat, lobby and end-level panels must
        // also be hidden.
        if (mousePos.x > -8.17f && mousePos.x < 8.17f && (mousePos.y > -5.12f && mousePos.y < 4.09f && Input.GetMouseButtonDown(0)) && !mt.cliclLock && (mt.mscript == null || (mt.mscript != null && !chatsystem.Instance.isShow && (!mt.mscript.lobb.gameObject.activeSelf && !mt.mscript.EndLevel.gameObject.activeSelf))))
        {
            selectPlayer = null;
            startPos = mousePos;
            // If no piece lies within minDistToTake, selectPlayer stays null. The click sound
            // plays each time a closer candidate is found, so one press can play it more than
            // once.
            float nearest = float.MaxValue;
            foreach (fishka player in players)
            {
                float distTouch = Vector2.Distance(player.transform.position, mousePos);
                if (distTouch < nearest && distTouch <= minDistToTake)
                {
                    selectPlayer = player;
                    if (selectPlayer != null)
                        startPos = selectPlayer.transform.position;
                    nearest = distTouch;
                    PlaySound2DPoint.Create("Click", audio_click, 0.5f, false, false);
                }
                if (IsTry(player))
                    player.UpdateControl();
            }
        }
        if (selectPlayer != null && IsTry(selectPlayer))
            selectPlayer.SetActive();
        if (Input.GetMouseButtonUp(0))
        {
            if (selectPlayer != null && IsTry(selectPlayer))
            {
                float distTouch = Vector2.Distance(mousePos, startPos);
                // Adding 180 degrees points the kick away from the drag direction. If SetKick
                // returns false, the selection and the hint are cleared.
                if (!selectPlayer.SetKick(distTouch, mt.Angle2(mousePos, startPos, 0) + 180f))
                {
                    selectPlayer.DisableSelect();
                    if (hintSystem != null)
                        hintSystem.Hide();
                }
            }
            // Cleared on every release, whether a kick happened or not.
            selectPlayer = null;
        }
        if (selectPlayer != null && IsTry(selectPlayer))
        {
            float distTouch = Vector2.Distance(mousePos, startPos);
            float angle = mt.Angle2(mousePos, startPos, 1) + 90f;
            // Only the arrow length is capped: a drag of 3.5 with maxDistance 2 draws 2, while the
            // hint still gets 3.5.
            selectPlayer.SetArrow(Mathf.Min(distTouch, maxDistance), angle);
            if (hintSystem != null)
            {
                if (kickButtons != null && kickButtons.isBack)
                    angle += 180f;
                hintSystem.Hit(distTouch, angle, selectPlayer.transform);
            }
        }
        // With the button up, every eligible piece is deselected and the hint is hidden.
        if (!Input.GetMouseButton(0))
        {
            foreach (fishka player in players)
            {
                if (IsTry(player))
                {
                    player.DisableSelect();
                    if (hintSystem != null)
                        hintSystem.Hide();
                }
            }
        }
        else if (selectPlayer != null && IsTry(selectPlayer))
        {
            float distTouch = Vector2.Distance(mousePos, startPos);
            float angle = mt.Angle2(mousePos, startPos, 1) + 90f;
            selectPlayer.UpdateSelected(Mathf.Min(distTouch, maxDistance), angle);
        }
        // This runs every frame, so on a press frame UpdateControl is also called a second time
        // from the loop above.
        foreach (fishka player in players)
        {
            if (IsTry(player))
                player.UpdateControl();
        }
    }


    /// <summary>
    /// Only hides the hint, and does nothing when no hint system is assigned.
    /// </summary>
    public void Turn()
    {
        if (hintSystem == null)
            return;
        hintSystem.Hide();
    }

    /// <summary>
    /// A null piece is rejected. Otherwise the piece must belong to mt.player, and both mt.findVel
    /// and mt.kick must be false. The current player must also be player1, or be player2 in
    /// two-player mode.
    /// </summary>
    private bool IsTry(fishka player)
    {
        if (player == null)
            return false;
        if (mt.player == player.player && mt.player == mt.eplayer.player1 && (!mt.findVel && !mt.kick))
            return true;
        return mt.player == player.player && mt.player == mt.eplayer.player2 && (!mt.findVel && !mt.kick) && mt.mode == gameModes.emodes.twoplayers;
    }
}
