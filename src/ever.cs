/*
 * Receives video-recording callbacks and reports each one as a native Android message; Ready
 * records whether recording is supported, which alone decides whether OnGUI draws its row of four
 * buttons.
 */
using UnityEngine;

public class ever : MonoBehaviour {
	
	public bool supported;
	// Use this for initialization
	void Start () {
	
	}
	
	private void vidocomplet(int videoid){
        AndroidMessage.Create ("EveryPlay", "Передача видео завершена - " + videoid);
	}
	private void progressvideo(int videoId, float progress){
		int data = (int)progress;
		if (data > 10) {
			// Fires only when the second digit is 5, e.g. progress 25.7 becomes 25 and shows a
			// message while 30 does not; values of 10 or less are skipped.
			if(data.ToString()[1].ToString() == "5"){
				AndroidMessage.Create ("Загрузка видео", "Прогресс: "+ data);
			}
		}
	}
	private void upload(int videoid){
		AndroidMessage.Create ("EveryPlay", "Передача видео - " + videoid);
	}
	private void Started()
	{
		AndroidMessage.Create ("EveryPlay", "Начата Запись");
	}
	private void Stoped()
	{
		AndroidMessage.Create ("EveryPlay", "Остановлена Запись");
	}
	private void Ready(bool isSupported)
	{
		if(isSupported) {
			supported = true;
		}
	}
	
	private void OnGUI()
	{
		if(supported) {
			if(GUI.Button(new Rect(50, 0, 100, 30), "Войти")) {
			}
			if(GUI.Button(new Rect(150, 0, 100, 30), "Записать")) {
			}
			if(GUI.Button(new Rect(250, 0, 100, 30), "Остановить")) {
			}
			if(GUI.Button(new Rect(350, 0, 100, 30), "Залить")) {
			}
		}
	}
	void Update () {
	
	}
}
