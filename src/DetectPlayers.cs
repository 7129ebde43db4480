/*
 * Shows SplashImg for 2 seconds whenever any collider enters this trigger. Meanwhile, every frame
 * keeps the image at the player's x and z, at a fixed height of -17.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DetectPlayers : MonoBehaviour
{
    public GameObject SplashImg;
    PlayerController PC;
    // Start is called before the first frame update
    void Start()
    {
        PC = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        SplashImg.transform.position = new Vector3(PC.transform.position.x, -17, PC.transform.position.z);
    }
    private void OnTriggerEnter(Collider other)
    {
        StartCoroutine(Splash());
    }
    IEnumerator Splash()
    {
        SplashImg.SetActive(true);
        yield return new WaitForSeconds(2);
        SplashImg.SetActive(false);

    }
}
