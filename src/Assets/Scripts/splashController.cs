using UnityEngine;
using UnityEngine.SceneManagement;
public class splashController : MonoBehaviour {
    public GameObject portaAudio;
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(portaAudio);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.anyKey)
        {
            SceneManager.LoadScene(1);
        }
    }
}
