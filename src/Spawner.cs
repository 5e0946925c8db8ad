using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class Spawner : MonoBehaviour

{
    //Enemy instantiation
    public GameObject enemyPrefab;
	public GameObject enemyHealthbar;
 
    //Spawn near player
    GameObject[] respawns;
	GameObject player;

	//Scoring
	int killCount;
	public GameObject scoreText;
	public virtual void KeepScore(){
		killCount += 1;
		scoreText.GetComponent<TextMesh>().text = "Kill Count: " + killCount;
	}    

    // Use this for initialization
    public virtual void Start()
    {
		//Cache respawn points 
		respawns = GameObject.FindGameObjectsWithTag("Spawn");
		player = GameObject.FindWithTag("Player");
    }
    
    // Update is called once per frame
    public virtual void FixedUpdate()
    {        
        //Deltatime threshold! We want a little assault is all...
        //Very lenient so if he gets out of range, he will catchup.
        float maxEnemy = (int) (2 * Time.timeSinceLevelLoad / 60);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        // The cap grows by 2 per minute, truncated: none before 30 s, 1 until 60 s, 2 until 90 s.
        if(enemies.Length >= maxEnemy) return;
        
        //VERY Low chance to spawn anywhere in prefapril left of the game
        if(Random.value > Time.timeSinceLevelLoad/9000) return;

        // Spawn chance per step is t/9000, 1% at 90 s; the respawn farthest from the player is
        // then used.
        GameObject farthest = null;
        // Starting at 0 with a strict > keeps the first of equally distant points.
        float dist = 0;

        //Visual input
        foreach(GameObject respawn in respawns)
        {
            float nextDist = Vector3.Distance (player.transform.position, respawn.transform.position);

            //Farthest point wins
            if(nextDist > dist) {
                farthest = respawn;
                dist = nextDist;
            }

        }

        //Position input
        GameObject newEnemy = Instantiate (enemyPrefab, farthest.transform.position, Quaternion.identity) as GameObject;

	//Connect it to variables elsewhere	
        Enemy newEnemyComponent = newEnemy.GetComponent("Enemy") as Enemy;
	// Every enemy gets the same healthbar, so it shows whichever was hit last.
	newEnemyComponent.healthbar = enemyHealthbar;
	newEnemyComponent.spawner  = gameObject;

    }
}
