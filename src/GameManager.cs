using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // This is a request only. Vsync settings can override it.
        Application.targetFrameRate = 120;
    }
}
