/*
 * Stacks the MyList objects in a vertical column and lets the player reorder them by dragging with
 * the left mouse button. A mouse press raycasts to pick a list member, and while the button is
 * held the picked object follows the cursor's y inside the column. Whenever the cursor comes near
 * a different slot, other members get queued nPos slides one slot up or down. On release the
 * picked object eases toward the last slot it snapped to, and every frame all queued nPos entries
 * advance.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class animPosList : MonoBehaviour

{

    public GameObject[] MyList;

    public int selectID;

    public GameObject selectObj;

    public float speed;

    public Vector2 newPos;

    public int newID;

    public bool selected;

    public float timeToId;

    public Vector2 oldPos;



    public float dist = 0.9f; //Distance

    /// <summary>
    /// Puts item i at local y = -i * dist, so with dist 0.9 the third item sits at -1.8; it also
    /// creates npos, which Update iterates every frame.
    /// </summary>
    void Start()

    {

        npos = new List<nPos>();

        int i = 0;

        foreach(var a in MyList) {

            a.transform.localPosition = new Vector2(0, -i * dist);

            i++;

        }

    }

    /// <summary>
    /// One timed slide of an object from oldPos to newPos, lasting speed seconds from when it was
    /// built.
    /// </summary>
    public class nPos

    {

        public GameObject obj;

        public Vector2 oldPos, newPos;

        public float timeToId,speed;

        float timeCurrent, time;



        public nPos(GameObject obj, Vector2 oldPos, Vector2 newPos,float speed)

        {

            this.obj = obj;

            this.oldPos = oldPos;

            this.newPos = newPos;

            this.timeToId = Time.time + speed;

            this.speed = speed;

        }

        /// <summary>
        /// Turns the remaining time into progress from 0 to 1: with speed 0.5 and 0.3 s left, time
        /// = 1 - 0.3 / 0.5 = 0.4. Once the deadline has passed it stops moving the object.
        /// </summary>
        public void Process()

        {

            timeCurrent = timeToId - Time.time;

            if (timeCurrent >= 0)

            {

                time = 1 - timeCurrent / speed;

                obj.transform.position = Vector2.Lerp(oldPos, newPos,time);

            }

        }

    }



    public List<nPos> npos;







    void Update()

    {

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);



        // Selection only changes if the ray hits a collider belonging to a MyList member; the
        // index of that member is kept in selectID.
        if (Input.GetMouseButtonDown(0)) {

            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector3.forward);

            if (hit.collider != null)

            {



                int i = 0;

                foreach (var a in MyList) {

                    if (a == hit.collider.gameObject) {

                        selectID = i;

                        selectObj = a;

                        selected = true;

                    }



                    i++;

                }

            }

        }



        // Only selected is cleared, and selectObj is kept so the release animation below can run.
        if (Input.GetMouseButtonUp(0))

        {

            selected = false;

        }







        // The release animation reuses oldPos, newPos and timeToId from the last drag frame that
        // found a slot, so it lasts speed seconds from that frame.
        if (selectObj && !selected)

        {



            float time = (timeToId - Time.time);



            if (time >= 0)

            {

                float time2 = 1 - time / speed;



                selectObj.transform.position = Vector2.Lerp(oldPos, newPos,time2);

            }





        }







        if (selectObj != null && selected)

        {

            if (mousePos.y < transform.position.y)

            {

                // Dragging is limited to the span between the anchor and the last slot: with the
                // anchor at 0, 4 items and dist 0.9, that is y between -2.7 and 0.
                if (mousePos.y > transform.position.y - (MyList.Length-1) * dist)

                {

                    selectObj.transform.position = new Vector2(transform.position.x, mousePos.y);





                    bool newdata = false;



                    // Slot i lies at anchor y - i * dist. A window of dist / 2 on each side picks
                    // the nearest slot, so with the cursor at -1.0 and dist 0.9 slot 1 (-0.9)
                    // matches.
                    for(int i = 0; i <= MyList.Length; i++)

                    {

                        float pos = transform.position.y - i * dist;



                        if (pos > mousePos.y - dist / 2 && pos < mousePos.y + dist / 2)

                        {

                            // Slides are only rebuilt when the target slot changes, and the old
                            // ones are dropped first.
                            if (newID != i)

                            {

                                newdata = true;

                                npos.Clear();



                            }

                            

                            newID = i;



                            timeToId = Time.time + speed;

                            oldPos = selectObj.transform.position;

                            newPos = new Vector2(transform.position.x, pos);

                            break;

                        }





                    }



                    if (newdata)

                    {



                        for (int i = 0; i < MyList.Length; i++)

                        {



                            // With anchor y 0, dist 1 and 4 items, an item at y -1 gives (0 - 1 +
                            // 1) / 1 = 0, so id = 4 - 0 - 1 = 3.
                            int id = MyList.Length - (int)((transform.position.y + MyList[i].transform.position.y + dist) / dist) - 1 ;



                            float pos = transform.position.y - i * dist;



                            print(id);

                            print(newID);

                            print(string.Empty);



                            // When id equals newID both branches add an entry for the same object,
                            // and the one added later is processed later each frame, so its target
                            // wins.
                            if (id >= newID && MyList[i] != selectObj && id + 1 < MyList.Length)

                            {

                                var cp = MyList[i].transform.position;

                                var cp2 = new Vector2(transform.position.x, transform.position.y - (id+1) * dist);

                                npos.Add(new nPos(MyList[i], cp, cp2, speed));



                            }

                            

                            if (id <= newID && MyList[i] != selectObj && id - 1 >= 0)

                            {



                                var cp = MyList[i].transform.position;

                                var cp2 = new Vector2(transform.position.x, transform.position.y - (id-1) * dist);

                                npos.Add(new nPos(MyList[i], cp, cp2, speed));



                            }

                        }



                    }



                }







            }



        }

        // Finished entries stay in the list until the next slot change clears it; they no longer
        // move anything.
        foreach (var a in npos) { a.Process(); }



    }

}
