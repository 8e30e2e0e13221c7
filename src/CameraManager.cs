/*
 * Each frame this moves the camera onto the player's x and y, with z fixed at -1 so the 2D scene
 * lies in front of it.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public GameObject player;
    
    private float camX;
    private float camY;

    void Update()
    {
        camX = player.transform.position.x;
        camY = player.transform.position.y;
        transform.position = new Vector3(camX, camY, -1);
    }
}
