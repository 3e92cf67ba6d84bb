using UnityEngine;

public class PlayAtPoint : MonoBehaviour
{
	public bool isPlay = false;
    public AudioSource aus;

	//for iOS
	public string nameSound;

	bool isDestroy = false;

	void Start ()
	{
		isPlay = true;
        aus = GetComponent<AudioSource> ();

		//iOS - add sound to list
		PlaySound2DPoint.playSounds.Add (this);
	}

	//for iOs Destroy
	void OnDestroy(){
		if (isPlay && !isDestroy) {
			PlaySound2DPoint.playSounds.Remove (this);
		}
	}

	void Update(){
		if (isPlay && !aus.isPlaying && !isDestroy) {
			isDestroy = true;

			//for iOS
			PlaySound2DPoint.playSounds.Remove(this);

			GameObject.DestroyObject (gameObject);
		}
	}
		
}
