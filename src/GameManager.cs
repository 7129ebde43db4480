/*
 * Lays out tiles along this object's forward axis and replaces the oldest one as this object's z
 * advances. Start places tile 1, then random tiles from index 2 up. Once LimitMAX tiles have been
 * recycled, it spawns end tile 0, enables GM2, and runs DestroyAllTiles. That coroutine swaps the
 * remaining tiles for tile 5 at intervals of tiempo seconds. It then teleports the player unless
 * PC.EnZona1 is set, resets the counters, doubles LimitMAX and disables Me.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject[] tilePrefabs;
    public int nTiles = 5;
    public float tileLength = 30f;
    public List<GameObject> activeTiles = new List<GameObject>();
    public float zSpawn, tiempo = 0.5f;
    public GameObject GM2,Me;
    public int LimitTiles, LimitMAX;
    PlayerController PC;
    // Start is called before the first frame update
    void Start()
    {
        PC = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        for(int x=0; x < nTiles; x++)
        {
            if (x == 0)
            {
                SpawnTile(1);
            }
            else
            {
                SpawnTile(Random.Range(2, tilePrefabs.Length));
            }
        }
    }

    // Update is called once per frame
   
    void Update()
    {
        // With nTiles 5 and tileLength 30, Start leaves zSpawn at 150, so the first recycle
        // happens when z exceeds 25. Each spawn adds 30 to zSpawn, so the next one happens past
        // 55.
        if(transform.position.z - 25 > zSpawn - (nTiles * tileLength) && LimitTiles < LimitMAX)
        {
            SpawnTile(Random.Range(2, tilePrefabs.Length));
            DeleteTile();
            LimitTiles+=1;
        }
        // Pushing LimitTiles past LimitMAX makes this block run once per cycle.
        if (LimitTiles == LimitMAX)
        {
            SpawnTile(0);
            GM2.SetActive(true);
            LimitTiles += 1;
            StartCoroutine(DestroyAllTiles());
        }
    }
    void Teleport()
    {   
            // Moves the player to GM2's x and z at height 6, and aligns all three player cameras
            // with GM2's rotation.
            PC.separa = new Vector3(-5, 0, 0);
            PC.CamP1.transform.rotation = GM2.transform.rotation;
            PC.CamP2.transform.rotation = GM2.transform.rotation;
            PC.CamP3.transform.rotation = GM2.transform.rotation;

            PC.transform.position = new Vector3(GM2.transform.position.x, 6, GM2.transform.position.z);
    }
    IEnumerator DestroyAllTiles()
    {
        for (int i = 0; i < LimitMAX + 1; i++)
        {
            yield return new WaitForSeconds(tiempo);
            DeleteTile();
            SpawnTile(5);
        }
        yield return new WaitForSeconds(tiempo);
        if (PC.EnZona1 == false)
        {
            Teleport();
        }
        tiempo -= 0.5f;
        zSpawn = 0;
        LimitTiles = 0;
        // The next cycle recycles twice as many tiles; for example, 10 becomes 20.
        LimitMAX *= 2;
        tiempo /= 1.1f;
        Me.SetActive(false);
    }
    public void SpawnTile(int tileIndex)
    {
       // Each tile is placed at zSpawn along the forward axis, so consecutive tiles lie tileLength
       // apart.
       GameObject go =  Instantiate(tilePrefabs[tileIndex], transform.forward * zSpawn, transform.rotation);
        activeTiles.Add(go);
        zSpawn += tileLength;
    }
    void DeleteTile()
    {
        Destroy(activeTiles[0]);
        activeTiles.RemoveAt(0);
    }
}
