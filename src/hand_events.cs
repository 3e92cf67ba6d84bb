using UnityEngine;

public class hand_events : MonoBehaviour
{
    public Animator animTap;
    public GameObject tap;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowTap()
    {
        tap.transform.position = transform.position;
        animTap.SetTrigger("tap");
    }
    public void ShowDoubleTap()
    {
        tap.transform.position = transform.position;
        animTap.SetTrigger("doubletap");
    }
}
