using UnityEngine;
using UnityEngine.SceneManagement;
public class splashController : MonoBehaviour {
    public GameObject portaAudio;
    static GameObject audioGuardado;
    // Use this for initialization
    void Awake()
    {
        // The static field keeps the first audio object across loads. Later copies destroy their
        // own, so only one survives.
        if (audioGuardado)
            Destroy(portaAudio);
        else
            DontDestroyOnLoad(audioGuardado = portaAudio);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.anyKey)
        {
            // Any key loads the scene at build index 1.
            SceneManager.LoadScene(1);
        }
    }
}
