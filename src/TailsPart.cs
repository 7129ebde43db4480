/*
 * Each frame, held keys choose whether a ring or a spark object is shown, and the ring is placed
 * beside this object at a height taken from the player found at start.
 */
using UnityEngine;

public class TailsPart: MonoBehaviour{
    
    public GameObject ring;  
    public GameObject spark;  
    private PlayerController player;  
    
    
    void Start(){
        player = GameObject.FindWithTag ("Player").GetComponent<PlayerController>();
    }
    
    void Update(){
        if((Input.GetKey (KeyCode.W)) || (Input.GetKey (KeyCode.UpArrow)) || (Input.GetKey (KeyCode.T)) || (Input.GetKey (KeyCode.I))) {
            spark.SetActive(false);
            ring.SetActive(true);
            // The ring sits 0.5 to the left of this object and 0.5 above the player.
            ring.transform.position = new Vector3(transform.position.x - 0.5f, player.transform.position.y + 0.5f, transform.position.z);
            
        } else {
            spark.SetActive(true);
            ring.SetActive(false);
            
        }
        
        // Runs after the show/hide block, so holding keys from both groups shows the ring 1 below
        // the player.
        if((Input.GetKey (KeyCode.V)) || (Input.GetKey (KeyCode.Keypad2)) || (Input.GetKey (KeyCode.M)) || (Input.GetKey (KeyCode.Minus))) {
            ring.transform.position = new Vector3(transform.position.x - 0.5f, player.transform.position.y - 1f, transform.position.z);
        }
        
    }
}
