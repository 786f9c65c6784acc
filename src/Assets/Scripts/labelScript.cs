using UnityEngine;
using UnityEngine.UI;

public class labelScript : MonoBehaviour {
    public Text textObject;
    public TimeLineController timeLineController;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
        // Shows the raw float every frame, with no rounding.
        textObject.text = TimeLineController.timeLeft.ToString();
    }
}
