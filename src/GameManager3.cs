/*
 * Uses the same tile recycling along z as the first manager, with firstTile spawned twice and
 * random picks from startTile. At the limit it spawns tile 0 but enables nothing at that point.
 * DestroyAllTiles then swaps tiles for tile 5 LimitMAX + 2 times, teleports the player to (0, 50,
 * 0) unless PC.EnZona3 is set, and resets the counters. It then enables GM1, doubles LimitMAX and
 * disables Me.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager3 : MonoBehaviour
{
    public GameObject[] tilePrefabs;
    public int nTiles = 1;
    public float tileLength = 30f;
    List<GameObject> activeTiles = new List<GameObject>();
    public float zSpawn, tiempo = 0.5f;
    public GameObject GM1,Me;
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
        // With nTiles 1 and zSpawn at 60 after Start, the first recycle happens when z exceeds 55.
        if (transform.position.z - 25 > zSpawn - (nTiles * tileLength) && LimitTiles < LimitMAX)
        {
            SpawnTile(Random.Range(startTile, tilePrefabs.Length));
            DeleteTile();
            LimitTiles += 1;
        }
        // LimitTiles moves one past LimitMAX, so this block runs once per cycle.
        if (LimitTiles == LimitMAX)
        {
            SpawnTile(0);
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
        // Applies PC.separa (0, 0, -5) and GM1's rotation to the cameras before moving the player.
        PC.separa = new Vector3(0, 0, -5);
        PC.CamP1.transform.rotation = GM1.transform.rotation;
        PC.CamP2.transform.rotation = GM1.transform.rotation;
        PC.CamP3.transform.rotation = GM1.transform.rotation;

        PC.transform.position = new Vector3(0, 50, 0);
    }
    IEnumerator DestroyAllTiles()
    {
        for (int i = 0; i < LimitMAX + 2; i++)
        {
            yield return new WaitForSeconds(tiempo);
            DeleteTile();
            SpawnTile(5);
        }
        yield return new WaitForSeconds(tiempo);
        if (PC.EnZona3 == false)
        {
            Teleport();
        }
        tiempo -= 0.5f;
        zSpawn = 0;
        LimitTiles = 0;
        // GM1 is enabled only after all the swaps and the teleport check have finished, unlike the
        // other managers, which enable the next manager when the end tile spawns.
        GM1.SetActive(true);
        LimitMAX *= 2;
        tiempo /= 1.1f;
        Me.SetActive(false);
    }

}
