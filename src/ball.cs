/*
 * Drives the puck's sound effects, goal detection and mini-game interactions from Unity physics
 * callbacks. Impact sounds are scaled by the summed absolute velocity taken from the Velocity
 * component. Look-ahead raycasts along the direction of motion play warnings when a goal lies
 * ahead. In normal matches goal triggers call SetGoal on mt.mscript, and in the tutorial they call
 * mt.tutr.GOAL(). In a local game the puck reports circles, holes, bonuses and goals to
 * spawFromMiniGame.instance, and isLocalKick makes sure each kick is scored only once. Nearly
 * every callback does nothing while Physics2D.autoSimulation is off.
 */
using UnityEngine;

using UnityEngine.UI;



public class ball : MonoBehaviour {



	public AudioClip[] aborder;

	public AudioClip[] afishka;

	public AudioClip[] ashatga;

	public AudioClip danger; 

	public AudioClip audioDangerStop;

	public AudioClip audioWarning;



	/// <summary>
	/// Set after the stop sound plays and cleared once the puck moves again, so the sound plays
	/// once for each stop.
	/// </summary>
	public bool isPlayDangerPlay;



	public bool isTutorial;

	public bool isLocalGame;

	/// <summary>
	/// Set while mt.findVel is true in a local game. The circle trigger handlers consume it, so one
	/// kick awards steps only once.
	/// </summary>
	bool isLocalKick;



	public Velocity velocity;

	Vector3 newPos = Vector3.zero;

	/// <summary>
	/// Time before which no new goal warning may play; it is set to two seconds after each warning.
	/// </summary>
	float trasholdAudioWarning;



	public GameObject collisionParticlePrefab;





	// Use this for initialization

	void Start () {

		velocity = GetComponent<Velocity>();



	}



	// Update is called once per frame

	void Update () {



		if (isLocalGame)

		{

			if (mt.findVel)

			{

				isLocalKick = true;



			}



			// In a local game, once both velocity components drop below 0.08 while mt.findVel is
			// set, the puck is stopped outright.
			if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) < 0.08f)

			{

				if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) < 0.08f)

				{

					if (mt.findVel)

					{

						GetComponent<Rigidbody2D>().velocity = Vector2.zero;

					}

				}

			}

		}



		if (isPlayDangerPlay) {

			if(velocity.GetVelocityABS().x > 0 || velocity.GetVelocityABS().y > 0)isPlayDangerPlay = false;

		}



		if (trasholdAudioWarning <= Time.time) {

			Vector3 v =velocity.GetVelocity().normalized;





			RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, v);



			bool start = true;



			// RaycastAll returns hits sorted by distance, so a border or player in front of a goal
			// stops the scan before that goal can trigger a warning.
			foreach (RaycastHit2D h in hit) {

				if (h.collider != null) {

					

					string s = h.collider.tag;

					if (s == "border" || s == "player") {



						start = false;

						break;

					}



					if (start)

					{



						if (s == "vorota1" || s == "vorota2")

						{



							Vector3 aa = velocity.GetVelocityABS();

							float f = aa.x + aa.y;

							if (f > 1) f = 1f;



							f = f / 1;

							// Volume is |vx| + |vy| clamped to 0.3..1: for example 0.2 + 0.05 =
							// 0.25 becomes 0.3.
							if (f < 0.3f) f = 0.3f;



							AudioSource.PlayClipAtPoint(audioWarning, Camera.main.transform.position, f);



							trasholdAudioWarning = Time.time + 2;



							Debug.DrawRay(transform.position, v , Color.cyan, 2);



						}



					}







                }



			}





		}



	}









	void OnTriggerStay2D(Collider2D obj)

	{



		if (obj.tag == "miniGameCircle" && spawFromMiniGame.instance != null)

		{

			spawFromMiniGame.instance.isInCircle = obj.gameObject;





			// Stopping inside a circle after a kick (findVel cleared) awards 3 steps and removes
			// the circle after 0.15 s. Leaving a circle while the kick flag is still set awards 1
			// step in OnTriggerExit2D.
			if (!mt.findVel && isLocalKick)

			{

				isLocalKick = false;

				spawFromMiniGame.instance.AddSteps(3);

				spawFromMiniGame.instance.SetInCircle(true, obj.gameObject);



				obj.GetComponent<Animator>().SetTrigger("out");

				Destroy(obj.gameObject, 0.15f);

			}



			foreach (Transform a in obj.transform)

			{

				if (a.name == "score")

				{

					int sc = spawFromMiniGame.instance.GetScoreInCircle(obj.gameObject);

					string tcstr = sc.ToString();



					if (spawFromMiniGame.instance.isGoldShaiba)

					{

						// Uses rich text to colour the score red while the gold puck mode is on.
						tcstr = "<color=red>" + sc + "</color>";

					}





					a.GetComponent<TextMesh>().text = tcstr;



				}



			}



		}





		if (isLocalGame)

		{

			if (!mt.findVel)

			{

				// In a local game, resting in a goal records the target from InHole, adds 10
				// score, disables the collider and stops the puck.
				if (obj.tag == "vorota1" || obj.tag == "vorota2")

				{

					newPos = spawFromMiniGame.instance.InHole();

					spawFromMiniGame.instance.AddScore(10);

					SetAnimIN();

					GetComponent<Rigidbody2D>().velocity = Vector2.zero;

					GetComponent<Rigidbody2D>().angularVelocity = 0;

					GetComponent<Animator>().SetTrigger("on");



				}

			}



		}







        if (Physics2D.autoSimulation)

        {

            if (!isTutorial && !isLocalGame)

            {



                // OnTriggerStay2D fires every physics step, so the goal flag is checked again to
                // keep SetGoal from being called more than once. Goal vorota1 credits player2 and
                // vorota2 credits player1, and only when mt.player is Empty or player2.
                if (!mt.mscript.goal)

                {

                    if (obj.tag == "vorota1")

                    {

                        if (mt.player == mt.eplayer.Empty || mt.player == mt.eplayer.player2)

                        {

                            if (!mt.mscript.goal)

                            {



                                mt.mscript.SetGoal(mt.eplayer.player2, false, false);



                            }

                        }



                    }



                    if (obj.tag == "vorota2")

                    {

                        if (mt.player == mt.eplayer.Empty || mt.player == mt.eplayer.player2)

                        {

                            if (!mt.mscript.goal)

                            {

                                mt.mscript.SetGoal(mt.eplayer.player1, false, false);



                            }

                        }





                    }



                }





            }

            else 
                if (isTutorial)
            {
                if (obj.tag == "vorota2")
                {
                    mt.tutr.GOAL();
                }

            }







            // Any trigger the puck rests in with exactly zero velocity plays the stop sound at
            // volume 0.5, guarded by isPlayDangerPlay.
            if (velocity.GetVelocityABS().x == 0)

            {

                if (velocity.GetVelocityABS().y == 0)

                {

                    if (!isPlayDangerPlay) {



                        PlaySound2DPoint.Create ("AudioClip - " + audioDangerStop.name, 

						audioDangerStop, 

						0.5f,

						false,

						true);



						isPlayDangerPlay = true;



					}

                }

            }

        }

	}

        

        



	/// <summary>
	/// Reached through SendMessage from OnCollisionEnter2D with the other collider's tag. Volume is
	/// the summed speed capped at 1, with no lower floor.
	/// </summary>
	public void CollisionEnterReplay(string tag)

	{

		



		if (Physics2D.autoSimulation) {







			if (tag == "border") {



				if(aborder.Length > 0){



					Vector3 aa = velocity.GetVelocityABS ();

					float f = aa.x + aa.y;

					if (f > 1)

						f = 1f;



					f = f / 1;





					PlaySound2DPoint.Create ("AudioClip - Border", 

						aborder [Random.Range (0, aborder.Length)], 

						f,

						false,

						true);





				}







			}



			if (tag == "Player") {



				if(afishka.Length > 0){



					Vector3 aa = velocity.GetVelocityABS ();

					float f = aa.x + aa.y;

					if (f > 1)

						f = 1f;



					f = f / 1;



					PlaySound2DPoint.Create ("AudioClip - Player", 

						afishka [Random.Range (0, afishka.Length)], 

						f,

						false,

						true);





				}







			}

		}

	}





	void OnCollisionEnter2D(Collision2D obj)

	{

		// SendMessage also reaches any other component on this object that has a
		// CollisionEnterReplay method.
		SendMessage ("CollisionEnterReplay", obj.collider.tag, SendMessageOptions.DontRequireReceiver);



		if (Physics2D.autoSimulation) {

			if(collisionParticlePrefab != null)

				if (obj.collider.tag == "border") {



					// The particle is placed at the first contact point and destroyed after 2 s.
					GameObject p = (GameObject)Instantiate (collisionParticlePrefab,

					                                     obj.contacts [0].point, 

					                                     Quaternion.identity);



					Object.DestroyObject (p, 2);



				}

			}

	}





	void OnTriggerEnter2D(Collider2D obj){



		if (Physics2D.autoSimulation) {





            if (obj.tag == "star") {

                
                // With no player set the star is picked up; otherwise starBar spawns a new one.
                // The star is destroyed in both cases.
                if (mt.player == mt.eplayer.Empty) {
                    starBar.instance.PickupStar(obj.gameObject);
                }
                else
                {

                    starBar.instance.Spawn();

                }



                Destroy(obj.gameObject);

            }







			if (obj.tag == "shtanga" && ashatga.Length > 0) {

			



				Vector3 aa = velocity.GetVelocityABS ();

				float f = aa.x + aa.y;

				if (f > 1)

					f = 1f;



				f = f / 1;



				AudioSource.PlayClipAtPoint (ashatga [Random.Range (0, ashatga.Length)], Camera.main.transform.position, f);



			}



			if (obj.tag == "dangerZoneBoard") {



				Vector3 aa = velocity.GetVelocityABS ();



				// Sounds only when the puck moves mostly sideways (x more than half of y). Volume
				// is the summed speed capped at 5 and scaled to 0..1: 3 + 1 = 4 gives 0.8.
				if (aa.x * 2 > aa.y) {



					float f = aa.x + aa.y;

					if (f > 5)

						f = 5f;



					f = f / 5;





					PlaySound2DPoint.Create ("Danger", 

						danger, 

						f,

						false,

						false);



				}



			}







			if (obj.tag == "dangerzone" ) {



				Vector3 v =velocity.GetVelocity().normalized;



				RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, v);





				// Unlike the warning in Update, this scan does not stop at borders, and it plays
				// once for each goal collider on the ray.
				foreach (RaycastHit2D h in hit) {

					if (h.collider != null) {



						if (h.collider.tag == "vorota1" || h.collider.tag == "vorota2") {



							Vector3 aa = velocity.GetVelocityABS ();

							float f = aa.x + aa.y;

							if (f > 1) f = 1f;



							f = f / 1;

							if (f < 0.3f) f = 0.3f;



							Debug.DrawRay(transform.position, aa, Color.red, 10);



							if (danger != null) {



								AudioSource.PlayClipAtPoint (danger, Camera.main.transform.position, f);



							}



						}



					}



				}



			}







			if (isLocalGame) {



				// The hole stores the puck's respawn spot in newPos, stops the puck and starts its
				// "inHole" animation; the hole itself is removed after 1.05 s.
				if (obj.tag == "miniGameHole")

				{

					newPos = spawFromMiniGame.instance.InHole();

                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;

					GetComponent<Rigidbody2D>().angularVelocity = 0;

					GetComponent<Animator>().SetTrigger("inHole");







					obj.GetComponent<Animator>().SetTrigger("out");

					Object.DestroyObject(obj.gameObject, 1.05f);



				}







				if (obj.tag == "miniGameBonus")

				{

					spawFromMiniGame.instance.ActivateHint();

					Destroy(obj.gameObject);



				}



			}









		}

	}



	void OnTriggerExit2D(Collider2D obj)

	{

		if (Physics2D.autoSimulation)

        {

			if (obj.tag == "miniGameCircle" && spawFromMiniGame.instance != null)

			{

				spawFromMiniGame.instance.isInCircle = null;



				if (isLocalKick)

				{

					isLocalKick = false;

					spawFromMiniGame.instance.AddSteps(1);

					spawFromMiniGame.instance.SetInCircle(false, obj.gameObject);



					obj.GetComponent<Animator>().SetTrigger("out");

					Destroy(obj.gameObject, 0.15f);

				}



				foreach (Transform a in obj.transform)

				{

					if (a.name == "score")

					{

						a.GetComponent<TextMesh>().text = string.Empty;

					}

				}



			}



			if (isLocalGame)

			{

				// In a local game each exit from a goal adds 1 score.
				if (obj.tag == "vorota1" || obj.tag == "vorota2")

				{

					spawFromMiniGame.instance.AddScore(1);



				}

			}





		}



	}



	/// <summary>
	/// Disabling the collider stops all further trigger and collision callbacks until SetAnimOut
	/// re-enables it.
	/// </summary>
	public void SetAnimIN()

	{

		GetComponent<Collider2D>().enabled = false;



	}



	/// <summary>
	/// Applies the spot last returned by InHole as a local position.
	/// </summary>
	public void SetNewPos()

	{

		gameObject.transform.localPosition = newPos;

	}



	public void SetAnimOut()

	{

		GetComponent<Collider2D>().enabled = true;

	}



}
