/*
 * Shows tutorial hints with an animated hand during the player's own turn. After addtime seconds
 * without a touch, it points at a one-piece shot; once that hint is seen, it shows a board shot,
 * then a two-piece slice with a line and scissors. Update keeps tapTime as an idle deadline and
 * pushes it back on turn changes and touches. A touch while a hint is up marks it seen so the next
 * can follow, and the opponent's turn hides everything and forgets unseen hints. The Get methods
 * scan mt.mscript.gos for user1 pieces and set g1 and g2 as hand targets.
 */
using UnityEngine;

public class help_manager : MonoBehaviour
{
    public GameObject hand;
    public GameObject hand2;
    public float tapTime;

    /// <summary>
    /// isX means the hint is up and not yet retired.
    /// </summary>
    public bool isOneShoot;
    public bool isBoardShoot;
    public bool isMegaShoot;
    public bool isDoubleShoot;


    /// <summary>
    /// isShowX means the hint counts as seen, which lets the next hint in the chain show.
    /// </summary>
    public bool isShowOneShoot;
    public bool isShowBoardShoot;
    public bool isShowMegaShoot;
    public bool isShowDoubleShoot;

    public Animator anim;
    public Animator anim2;

    public GameObject g1;
    public GameObject g2;
    public LineRenderer line;
    public GameObject scissors;
    mt.eplayer cplayer;

    public float addtime;

    // Use this for initialization
    void Start()
    {
        // Level 0 waits 10 s before the first hint and higher levels 15 s; a negative level keeps
        // the inspector value.
        if (mt.user1.level == 0)
        {
            addtime = 10;
        }
        if (mt.user1.level > 0)
        {
            addtime = 15;
        }

        tapTime = Time.time + addtime;
        hand.SetActive(false);
    }

    void hand2s()
    {
        hand2.SetActive(true);
        hand2.transform.position = g2.transform.position;
        anim2.SetTrigger("double");
    }

    // Update is called once per frame
    void Update()
    {

        // A turn change restarts the idle deadline, so no hint appears at the very start of a
        // turn.
        if (cplayer != mt.player)
        {
            tapTime = Time.time + addtime;
            cplayer = mt.player;
        }
        // Touching on your own turn hides all hint visuals and marks as seen each hint that was on
        // screen, so the chain moves on.
        if (Input.GetMouseButton(0) && mt.mscript.startgame && !mt.mscript.endgame && mt.player == mt.eplayer.user1)
        {
            tapTime = Time.time + addtime;
            hand.SetActive(false);
            hand2.SetActive(false);
            g1 = null;
            g2 = null;
            line.gameObject.SetActive(false);

            if (isDoubleShoot)
            {
                isShowDoubleShoot = true;
            }
            if (isOneShoot)
            {
                isShowOneShoot = true;
            }
            if (isBoardShoot)
            {
                isShowBoardShoot = true;
            }
        }
        // On the opponent's turn, visuals are hidden and any hint flag not marked seen is cleared,
        // so that hint is offered again next turn.
        if (!Input.GetMouseButton(0) && mt.mscript.startgame && !mt.mscript.endgame && mt.player != mt.eplayer.user1)
        {
            if (hand.activeSelf)
            {
                hand.SetActive(false);
            }
            if (hand2.activeSelf)
            {
                hand2.SetActive(false);
            }
            g1 = null;
            g2 = null;
            line.gameObject.SetActive(false);
            if (isOneShoot)
            {
                if (!isShowOneShoot)
                {
                    isOneShoot = false;
                }
            }
            if (isDoubleShoot)
            {
                if (!isShowDoubleShoot)
                {
                    isDoubleShoot = false;
                }
            }
            if (isBoardShoot)
            {
                if (!isShowBoardShoot)
                {
                    isBoardShoot = false;
                }
            }
        }
        // Idle past the deadline on your own turn: the first unseen hint in the order one, board,
        // double is tried.
        if (!Input.GetMouseButton(0) && mt.mscript.startgame && !mt.mscript.endgame && mt.player == mt.eplayer.user1 && Time.time > tapTime)
        {
            if (!isShowOneShoot)
            {
                if (!isOneShoot)
                {
                    hand.SetActive(true);
                    anim.SetTrigger("oneshoot");
                    Vector2 pos = GetPosOneShoot();
                    hand.transform.position = pos;
                    hand.transform.rotation = GetToBallRotation(pos);
                    isOneShoot = true;
                }
            }
            else
            {
                if (!isShowBoardShoot)
                {
                    if (!isBoardShoot)
                    {
                        var kek = GetPosBoardShoot();
                        // Vector2.zero means no piece was found, since a match always has |y| >
                        // 3.5. The board hint also needs the ball's local y strictly between -1.7
                        // and 1.7; otherwise it retries in 5 s.
                        if (kek != Vector2.zero)
                        {
                            if (mt.mscript.ball.transform.localPosition.y < 1.7f)
                            {
                                if (mt.mscript.ball.transform.localPosition.y > -1.7f)
                                {
                                    hand.SetActive(true);
                                    anim.SetTrigger("boardshoot");
                                    hand.transform.position = kek;
                                    hand.transform.rotation = GetToBallRotation(kek);
                                    isBoardShoot = true;
                                }
                                else
                                {
                                    tapTime = Time.time + 5;
                                }
                            }
                            else
                            {
                                tapTime = Time.time + 5;
                            }
                        }
                        else
                        {
                            tapTime = Time.time + 5;
                        }
                    }
                }
                else
                {
                    if (!isShowDoubleShoot)
                    {
                        // Recomputed every frame while the double hint is pending, showing the
                        // line whenever a pair qualifies.
                        GetSlice();

                        if (g1 != null && g2 != null)
                        {
                            if (!isDoubleShoot)
                            {
                                hand.SetActive(true);
                                hand.transform.position = g1.transform.position;
                                anim.SetTrigger("double");
                                // The second hand appears at g2 one second after the first,
                                // through hand2s called by name.
                                Invoke("hand2s", 1f);
                                isDoubleShoot = true;
                            }
                            else
                            {
                                tapTime = Time.time + 5;
                            }
                        }
                    }
                }
            }
        }
    }

    public Quaternion GetToBallRotation(Vector2 pos)
    {
        Quaternion rot = Quaternion.identity;

        // Z angle is mt.Angle2 from pos to the ball, plus 180 degrees.
        rot = Quaternion.Euler(0, 0, mt.Angle2(pos, mt.mscript.ball.transform.position, 1) + 180);

        return rot;
    }

    public Vector2 GetPosBoardShoot()
    {
        Vector2 pos = Vector2.zero;

        // Every user1 piece with world y below -3.5 or above 3.5 matches, and each match gets its
        // circle hidden. The last match in gos wins and is held in g1. Example: pieces at y -4
        // then 5 return the one at 5.
        foreach (var  LocalobjPlayer in mt.mscript.gos)
        {
            if (LocalobjPlayer.GetComponent<fishka>() != null && LocalobjPlayer.GetComponent<fishka>().player == mt.eplayer.user1)
            {
                if (LocalobjPlayer.transform.position.y < -3.5f || LocalobjPlayer.transform.position.y > 3.5f)
                {
                    pos = LocalobjPlayer.transform.position;
                    LocalobjPlayer.GetComponent<fishka>().circle.SetActive(false);
                    g1 = LocalobjPlayer.gameObject;
                }

            }
        }

        return pos;
    }

    public Vector2 GetPosOneShoot()
    {
        Vector2 pos = Vector2.zero;

        float min = float.MaxValue;

        // Nearest user1 piece to the ball; on a tie the first one found stays. With no user1 piece
        // the result is Vector2.zero and g1 keeps its value.
        foreach (var obj in mt.mscript.gos)
        {
            if (obj.GetComponent<fishka>() != null && obj.GetComponent<fishka>().player == mt.eplayer.user1)
            {
                float dist = Vector2.Distance(mt.mscript.ball.transform.position, obj.transform.position);
                if (dist < min)
                {
                    min = dist;
                    pos = obj.transform.position;
                    g1 = obj.gameObject;
                }
            }
        }

        return pos;
    }

    /// <summary>
    /// Checks every ordered pair of user1 pieces and keeps the farthest pair more than 3 apart. The
    /// same pair in swapped order is not strictly farther, so the first order stays. Example:
    /// distances 2, 4, 5 end with the 5 pair; if none exceeds 3, g1, g2, the line and the scissors
    /// are untouched.
    /// </summary>
    public void GetSlice()
    {
        float dist = 0;
        foreach (var LocalobjPlayer in mt.mscript.gos)
        {
            foreach (var Localfisha in mt.mscript.gos)
            {
                if (LocalobjPlayer != Localfisha && LocalobjPlayer.GetComponent<fishka>() != null && Localfisha.GetComponent<fishka>() != null)
                {
                    if (LocalobjPlayer.GetComponent<fishka>().player == mt.eplayer.user1 && Localfisha.GetComponent<fishka>().player == mt.eplayer.user1)
                    {
                        if (Vector2.Distance(LocalobjPlayer.transform.position, Localfisha.transform.position) > dist)
                        {
                            if (Vector2.Distance(LocalobjPlayer.transform.position, Localfisha.transform.position) > 3f)
                            {
                                line.gameObject.SetActive(true);
                                dist = Vector2.Distance(LocalobjPlayer.transform.position, Localfisha.transform.position);
                                g1 = LocalobjPlayer.gameObject;
                                g2 = Localfisha.gameObject;

                                line.SetPosition(0, g1.transform.position);
                                line.SetPosition(1, g2.transform.position);
                                // Scissors sit at the pair's midpoint, turned to mt.Angle2 between
                                // the two ends plus 90 degrees.
                                scissors.transform.position = Vector2.Lerp(g1.transform.position, g2.transform.position, 0.5f);
                                float angle = mt.Angle2(g1.transform.position, g2.transform.position, 2) + 90;
                                scissors.transform.rotation = Quaternion.Euler(0, 0, angle);
                            }

                        }

                    }
                }
            }
        }
    }
}
