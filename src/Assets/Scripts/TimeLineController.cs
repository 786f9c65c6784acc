using UnityEngine;

public class TimeLineController : MonoBehaviour {
	public static float timeLeft = 60;
    public GameObject train;
    bool destruido = true;

	// Use this for initialization
	void Start () {
      
        // timeLeft is static, so it is reset here to 20 each time the scene starts.
        timeLeft = 20;
        
		
	}
	
	// Update is called once per frame
	void Update () {
        timeLeft -= Time.deltaTime;
        Debug.Log(timeLeft);
        // Keeps counting below zero and sets the flag again every frame.
        if (timeLeft <= 0)
        {
            TrainController.timeToRoll = true;

        }
        
       
	}
}
