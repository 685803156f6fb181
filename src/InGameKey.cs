/*
 * Copies KeyManager.instance's key flags onto objects every frame. keyObject[0..2] follow
 * isKeyStage1..3 and keyIconObject[0..2] follow isGetKey1..3, each shown when its flag is true and
 * hidden when false. Both arrays need at least three entries. Because the state is reapplied every
 * frame, any SetActive call made elsewhere on these objects is overwritten on the next frame.
 */
using UnityEngine;

public class InGameKey : MonoBehaviour {
    public GameObject[] keyObject;
    public GameObject[] keyIconObject;

	void Start () {
	
	}	
	
	void Update () {
        if (KeyManager.instance.isKeyStage1) {
            keyObject[0].SetActive(true);
        }
        else {
            keyObject[0].SetActive(false);
        }


        if (KeyManager.instance.isKeyStage2) {
            keyObject[1].SetActive(true);
        }
        else {
            keyObject[1].SetActive(false);
        }

        if (KeyManager.instance.isKeyStage3) {
            keyObject[2].SetActive(true);
        }
        else {
            keyObject[2].SetActive(false);
        }

        if (KeyManager.instance.isGetKey1) {
            keyIconObject[0].SetActive(true);
        }
        else {
            keyIconObject[0].SetActive(false);
        }

        if (KeyManager.instance.isGetKey2) {
            keyIconObject[1].SetActive(true);
        }
        else {
            keyIconObject[1].SetActive(false);
        }

        if (KeyManager.instance.isGetKey3) {
            keyIconObject[2].SetActive(true);
        }
        else {
            keyIconObject[2].SetActive(false);
        }
    }
}
