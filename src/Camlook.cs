using UnityEngine;

/// <summary>
/// Turns Cam to face Player every frame.
/// </summary>
public class Camlook : MonoBehaviour
{
    public Transform Cam, Player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Cam.LookAt(Player);
    }
}
