/*
 * Deactivates its own GameObject at start when mt.innapEnable is false.
 */
using UnityEngine;
using System.Security;

public class controllerInnap : MonoBehaviour {


	void Start () {
        if (!mt.innapEnable)
        {
            this.gameObject.SetActive(false);
        }
	}
	
	void Update () {
	
	}
}
