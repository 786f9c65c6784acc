using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Any key returns to the scene at build index 0.
        if (Input.anyKey)
        {
            SceneManager.LoadScene(0);
        }
    }
}
