using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSpawner : MonoBehaviour
{   //Array para guardar puntos de aparicion del enemigo
    public Transform[] spawnPoints;

    //Array para guardar enemigos
    public GameObject[] enemiesPrefbs;

    //Variable para guardar posicion random del array spawnpoints
    private int randomSpawnPoint;

    // Variable para guardar enemigo random del array enemiesprefbs
    private int randomEnemy;

    //Variable boss
    public GameObject finalBoss;
    public GameObject[] enemies;
    

    private void Awake()
    {
        finalBoss = GameObject.Find("Boss");
        // A serialized array is never null, so the Inspector value is what is used here.
        if (enemies == null)
        {
            enemies = GameObject.FindGameObjectsWithTag("Enemy");
        }
    }

    void Start()
    {
        StartCoroutine(SpawnEnemy());
    }

     IEnumerator SpawnEnemy ()
    {
        // Ten enemies, one every 4 seconds, so the boss appears about 40 seconds after Start.
        for (int i = 0; i < 10; i++){
            
            randomSpawnPoint = Random.Range(0,spawnPoints.Length);
            randomEnemy = Random.Range(0, enemiesPrefbs.Length);
            Instantiate(enemiesPrefbs[randomEnemy], spawnPoints[randomSpawnPoint].position,Quaternion.identity);

            yield return new WaitForSeconds(4f);

        }
        
            // The boss must be active at Awake to be found by name, and Boss hides itself in
            // Start.
            finalBoss.SetActive(true); // Activa el objeto

    }

    
}
