/*
 * Uses the same tile recycling as the z-based manager, but triggers on this object's x position.
 * Start spawns firstTile twice, and random picks begin at startTile. At the limit it enables GM3.
 * Then DestroyAllTiles runs LimitMAX + 2 tile swaps, teleports the player to (0, 3, 0) unless
 * PC.EnZona2 is set, resets the counters, doubles LimitMAX and disables Me.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager2 : MonoBehaviour
{
    public GameObject[] tilePrefabs;
    public int nTiles = 1;
    public float tileLength = 30f;
    List<GameObject> activeTiles = new List<GameObject>();
    public float zSpawn, tiempo = 0.5f;
    public GameObject GM3,Me;
    public int LimitTiles, LimitMAX;
    public int startTile, firstTile;
    PlayerController PC;

    // Start is called before the first frame update
    void Start()
    {
        PC = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        for (int x = 0; x < nTiles; x++)
        {
            if (x == 0)
            {
                // When x is 0, two tiles are spawned, so nTiles 1 leaves zSpawn at 60 after Start.
                SpawnTile(firstTile);
                SpawnTile(firstTile);
            }
            else
            {
                SpawnTile(Random.Range(startTile, tilePrefabs.Length));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With zSpawn at 60 and nTiles 1, a tile is recycled once x exceeds 25 + 60 - 30 = 55.
        if (transform.position.x - 25 > zSpawn - (nTiles * tileLength) && LimitTiles < LimitMAX)
        {
            SpawnTile(Random.Range(startTile, tilePrefabs.Length));
            DeleteTile();
            LimitTiles += 1;
        }
        if (LimitTiles == LimitMAX)
        {
            SpawnTile(0);
            GM3.SetActive(true);
            LimitTiles += 1;
            StartCoroutine(DestroyAllTiles());
        }
    }
    public void SpawnTile(int tileIndex)
    {
        GameObject go = Instantiate(tilePrefabs[tileIndex], transform.forward * zSpawn, transform.rotation);
        activeTiles.Add(go);
        zSpawn += tileLength;
    }
    void DeleteTile()
    {
        Destroy(activeTiles[0]);
        activeTiles.RemoveAt(0);
    }  
    void Teleport()
    {
        // Sets PC.separa to (0, 0, -5) and copies GM3's rotation to each of the three cameras
        // before moving the player.
        PC.separa = new Vector3(0, 0, -5);
        PC.CamP1.transform.rotation = GM3.transform.rotation;
        PC.CamP2.transform.rotation = GM3.transform.rotation;
        PC.CamP3.transform.rotation = GM3.transform.rotation;

        PC.transform.position = new Vector3(0, 3, 0);
    }
    IEnumerator DestroyAllTiles()
    {
        for (int i = 0; i < LimitMAX+2; i++)
        {
            yield return new WaitForSeconds(tiempo);
            DeleteTile();
            SpawnTile(5);
        }
        yield return new WaitForSeconds(tiempo);
        if (PC.EnZona2 == false)
        {
            Teleport();
        }
        // tiempo is lowered by 0.5 and then divided by 1.1 before the next cycle's waits.
        tiempo -= 0.5f;
        LimitMAX *= 2;
        LimitTiles = 0;
        zSpawn = 0;
        tiempo /= 1.1f;
        Me.SetActive(false);
    }
}
