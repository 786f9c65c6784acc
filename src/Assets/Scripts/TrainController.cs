/*
 * Moves the train left once the static timeToRoll flag is set, which TimeLineController does when
 * its countdown reaches zero. Start clears the flag so a loaded scene begins with the train
 * stopped. Touching a "Cubo" box whose contador is 0 or below loads the GameOver scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class TrainController : MonoBehaviour {
    public static bool timeToRoll = false;
    Transform transform;
    public int speed;
    // Use this for initialization
    void Start () {
        transform = GetComponent<Transform>();
        timeToRoll = false;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(timeToRoll == true)
        {
            // Movement scales with frame time. Example: speed 5 at deltaTime 0.02 moves 0.1 units
            // left per frame.
            transform.position = new Vector2(transform.position.x - speed * Time.deltaTime, transform.position.y);
        }
	}
    void OnCollisionEnter2D (Collision2D collision)
    {
        if (collision.otherCollider.tag == "Cubo")
        {
            BoxController box = collision.otherCollider.GetComponent<BoxController>();
            if (box.contador <= 0)
            {
                SceneManager.LoadScene("GameOver");
            }
        }
    }
}
