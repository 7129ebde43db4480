/*
 * Spins its rigidbody with an impulse torque every frame and, when a Player-tagged collider enters
 * its trigger, pushes itself toward that player.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
    private Rigidbody rb;  
    private PlayerController PController;  
    public float Tsvel = 100f;
    float Torque = 20f;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        PController = GetComponent<PlayerController>();
        
        
    }
    void Update()
    {
        
        
        rb.AddTorque(Torque,Torque,Torque/10,ForceMode.Impulse);
        
    }
    float RandomTorque()
    {
        return Random.Range(-Torque, Torque);
    }
    void OnTriggerEnter (Collider other)
    
    {
        if (other.gameObject.CompareTag("Player"))
    {
        Vector3 difference = other.transform.position - transform.position;
        // The offset is not normalized, so the push grows with distance: a player 2 units away
        // with Tsvel 100 gives a force of 200.
        rb.AddForce(difference * Tsvel);
    }
    }
    void OnCollisionEnter (Collision other)
    {
    }
}
