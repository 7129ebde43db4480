/*
 * Spins its rigidbody every frame and pulls it toward the assigned player.
 */
using UnityEngine;

public class Tsunami : MonoBehaviour
{
    private Rigidbody rb;  
    public float Tsvel = 5f;
    public GameObject player;
    
    float Torque = 100f;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        
        
    }
    void Update()
    {
        
        
        rb.AddTorque(Torque,Torque,Torque,ForceMode.Impulse);
        // Normalizing keeps the pull at Tsvel whatever the distance.
        Vector3 difference = (player.transform.position - transform.position).normalized;
        rb.AddForce(difference * Tsvel);
    }
    float RandomTorque()
    {
        return Random.Range(-Torque, Torque);
    }
}
