/*
 * Draws an aiming hint for a shot starting at root. Hit sweeps a circle of radius 0.54 along the
 * aim direction. line runs from root to objCircle, or to the end of the cast range when nothing
 * qualifies. line2 previews where a struck player or ball goes, or how the shot bounces off a
 * border or miniGameCone. rootCircle marks the contact spot, and Hide switches off both lines and
 * rootCircle.
 */
using UnityEngine;

public class HintSystem : MonoBehaviour
{
    public LineRenderer line;
    public LineRenderer line2;
    public GameObject rootCircle;
    public GameObject objCircle;
    public LayerMask layer;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// objCircle is left as it is; only the two lines and the contact marker are switched off.
    /// </summary>
    public void Hide()
    {
        line.gameObject.SetActive(false);
        line2.gameObject.SetActive(false);
        rootCircle.gameObject.SetActive(false);
    }

    /// <summary>
    /// distance only affects visibility: with mt.isHint set, values above 0.6 show the lines and
    /// marker and 0.6 or less hides them. Without mt.isHint, visibility is left as earlier calls
    /// set it, but positions are still updated.
    /// </summary>
    public void Hit(float distance, float angle, Transform root)
    {
        if (mt.isHint)
        {
            if (distance > 0.6f)
            {
                if (mt.isVip)
                {

                }
                line.gameObject.SetActive(true);
                line2.gameObject.SetActive(true);
                rootCircle.gameObject.SetActive(true);
            }
            else
            {
                line.gameObject.SetActive(false);
                line2.gameObject.SetActive(false);
                rootCircle.gameObject.SetActive(false);
            }
        }

        // The line's start follows root on every call, hit or not.
        line.SetPosition(0, root.position);

        bool hit = false;

        // The cast range grows with accuracy as 3 + accuracy / 4, so an accuracy of 8 gives 5
        // world units; the no-hit branch uses the same length.
        var raycastes = Physics2D.CircleCastAll(root.position, 0.54f, mt.Angle2Vector(angle + 90, 1), 3 + mt.user1.accuracy / 4f, layer);

        foreach (var LocalraycastHit2D in raycastes)
        {
            if (LocalraycastHit2D.collider != null)
            {
                Vector3 hitPosition = new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y, -0.1f);
                Vector3 normal = new Vector3(LocalraycastHit2D.normal.x, LocalraycastHit2D.normal.y, -1);
                Vector3 hero = new Vector3(root.position.x, root.position.y, -0.1f);
                float a = mt.Angle2(Vector2.zero, normal, 0);
                // Sine and cosine of one angle, each times 0.55, give h a length of 0.55 for any
                // a; for a = 0, h = (0, 0.55), and the marker sits at the contact point minus h.
                float hx = Mathf.Sin(a * Mathf.Deg2Rad) * 0.55f;
                float hy = Mathf.Cos(a * Mathf.Deg2Rad) * 0.55f;
                Vector3 h = new Vector3(hx, hy);
                rootCircle.transform.position = hitPosition - h;
                // Hits on root's own collider are skipped so the cast never stops on the shooter
                // itself.
                if (LocalraycastHit2D.collider.gameObject != root.gameObject)
                {
                    if (LocalraycastHit2D.collider.tag == "Player" || LocalraycastHit2D.collider.tag == "ball")
                    {
                        // On the first player or ball hit, line ends at objCircle. line2 runs from
                        // there to a point 1.5 times f away from the struck object's position,
                        // shifted by -h, and the loop stops.
                        line.SetPosition(1, objCircle.transform.position);
                        var t = mt.Angle2(LocalraycastHit2D.point,
                            LocalraycastHit2D.collider.gameObject.transform.position, 0);
                        var d = mt.Angle2Vector(t, 0);
                        Vector3 f = new Vector3(d.x, d.y);
                        Vector3 ballPos = LocalraycastHit2D.collider.gameObject.transform.position - f * 1.5f;
                        line2.SetPosition(0, objCircle.transform.position);
                        line2.SetPosition(1, ballPos - h);
                        hit = true;
                        break;
                    }
                }
                if (LocalraycastHit2D.collider.gameObject != root.gameObject)
                {
                    if (LocalraycastHit2D.collider.tag == "border")
                    {
                        line.SetPosition(1, objCircle.transform.position);
                        Vector3 inV = (root.position - new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y));
                        inV = LocalraycastHit2D.normal;
                        float res = mt.Angle2(Vector3.zero, root.position - new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y), 0);
                        res = mt.Angle2(Vector3.zero, inV, 0);
                        Vector3 refl = new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y) - h;
                        // normal2 is the hit normal turned 90 degrees, along the surface, so
                        // Reflect mirrors the contact-to-root vector. With normal (0,1), normal2
                        // is (-1,0) and (-2,3) becomes (2,3), scaled to length 1.5 beyond refl -
                        // h.
                        Vector3 normal2 = new Vector3(-inV.y, inV.x).normalized;
                        Vector3 newVector = Vector3.Reflect(root.position - refl, normal2).normalized * 1.5f;
                        line2.SetPosition(0, objCircle.transform.position);
                        line2.SetPosition(1, newVector + refl - h);
                        hit = true;
                        break;
                    }
                }


                //MINIGAME
                hitPosition = new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y + 0.15f, -0.1f);
                normal = new Vector3(LocalraycastHit2D.normal.x, LocalraycastHit2D.normal.y, -1);
                hero = new Vector3(root.position.x, root.position.y, -0.1f);
                a = mt.Angle2(Vector2.zero, normal, 0);
                hx = Mathf.Sin(a * Mathf.Deg2Rad) * 0.55f;
                hy = Mathf.Cos(a * Mathf.Deg2Rad) * 0.55f;
                h = new Vector3(hx, hy);
                // Reached only for hits that are not a player, ball or border. The marker moves
                // again using a point 0.15 higher, and a miniGameCone hit gets the same bounce
                // preview with this new h. Other hits fall through to the next entry, leaving the
                // marker at the last one seen.
                rootCircle.transform.position = hitPosition - h;


                if (LocalraycastHit2D.collider.gameObject != root.gameObject)
                {
                    if (LocalraycastHit2D.collider.tag == "miniGameCone")
                    {
                        line.SetPosition(1, objCircle.transform.position);
                        Vector3 inV = (root.position - new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y));
                        inV = LocalraycastHit2D.normal;
                        float res = mt.Angle2(Vector3.zero, root.position - new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y), 0);
                        res = mt.Angle2(Vector3.zero, inV, 0);
                        Vector3 refl = new Vector3(LocalraycastHit2D.point.x, LocalraycastHit2D.point.y) - h;
                        Vector3 normal2 = new Vector3(-inV.y, inV.x).normalized;
                        Vector3 newVector = Vector3.Reflect(root.position - refl, normal2).normalized * 1.5f;
                        line2.SetPosition(0, objCircle.transform.position);
                        line2.SetPosition(1, newVector + refl - h);
                        hit = true;
                        break;
                    }
                }
            }
        }
        //MINIGAME

        if (!hit)
        {
            // With no qualifying hit, line spans the full cast length along the aim (3 units at
            // accuracy 0), and line2 and the marker are hidden.
            Vector2 pos = mt.Angle2Vector(angle + 90, 1).normalized * (3 + mt.user1.accuracy / 4f);
            line.SetPosition(1, root.position + new Vector3(pos.x, pos.y));
            line2.gameObject.SetActive(false);
            rootCircle.gameObject.SetActive(false);
        }
    }
}
