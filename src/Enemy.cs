using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class Enemy : MonoBehaviour
{  
    GameObject player;            //Player Location
    public float maxVelocity = 2;
    public bool facingRight = true;
    /// <summary>
    /// Death needs health below zero; at 5–10 per hit with the default maxDamage, that takes 3 or 4
    /// hits.
    /// </summary>
    public float health = 20;     //Takes 3 hits
    float lastHealth;

    float initialY;
    Quaternion initialRot;
    
    public GameObject healthbar;
    public GameObject spawner;    //Scoring and reference

    
    // Use this for initialization
    public virtual void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
	lastHealth = health;
    }

    // Update is called once per frame
    public virtual void Update()
    {   
        Rigidbody rigidBody = gameObject.GetComponent("Rigidbody") as Rigidbody;
        Animator animator = gameObject.GetComponent("Animator") as Animator;

	//Angle filt.
        Vector3 towards = player.transform.position - gameObject.transform.position;
        	
	//Perlin "drunk walk" velocity
	float vel = maxVelocity * Mathf.PerlinNoise(Time.time / 10, Random.Range(0, 0.25f));
	float distance = towards.magnitude;

	//Movement as velocity
	rigidBody.velocity = towards.normalized * vel;
	
	//Slight wiggle room for updating facingRight
	float moveX = Mathf.Abs(towards.x) <= 0.1f ? towards.z : towards.x;	
	// The ±0.1 band keeps facing from flipping while nearly aligned with the player.
	if(moveX >  0.1f && facingRight == false) facingRight = true;
	if(moveX < -0.1f && facingRight ==  true) facingRight = false;

        //Animator
        animator.SetFloat("speed", moveX);
	animator.SetBool("facingRight", facingRight);

	AudioSource audio = gameObject.GetComponent("AudioSource") as AudioSource;
        
     
	//Attack! If in weapon vicinity and no sound is playing.
	if(distance < 2 && !audio.isPlaying){	    	    
	    // The hit sound shares this AudioSource, so the enemy cannot attack while it plays.
	    animator.SetTrigger("attack");	
	}

	//If hit, update healthbar w/ last hit.
	if(health < lastHealth) 
	{
		lastHealth = health;

		// Bar width is health/10, so 20 health gives 2, and it never goes negative.
		float lifeTime = Mathf.Max(0,health/10f);
		Vector3 scalerStep = healthbar.transform.localScale;
		scalerStep.x = lifeTime;
		healthbar.transform.localScale = scalerStep;
		
		// The death fall below is timed by this clip's playback position.
		audio.Play();
		
		//(Better be) DEAD!
		if(health < 0)
		{			
			Collider col = gameObject.GetComponent("Collider") as Collider;
			col.enabled = false;

			// The pose is captured once, at death, as the start of the fall.
			initialY = gameObject.transform.position.y;
			initialRot = gameObject.transform.rotation;                       
			spawner.GetComponent<Spawner>().KeepScore();
		}
	}
      
	//Keep updating after death YOU ARE ALREADY DEAD BUDDY	
	if(health < 0){	      
	      
	    float interpolation = audio.time / audio.clip.length;
	    
	    Vector3 toGround = Vector3.down;		
	    Quaternion toFlat = Quaternion.LookRotation(gameObject.transform.forward, toGround);
	    
	    // log10(1+10t) front-loads the tilt: halfway through the clip it is about 78% flat.
	    gameObject.transform.rotation = Quaternion.Lerp(initialRot, toFlat, Mathf.Log10(1 + interpolation * 10));
	    
	    // Sinks 2 units over the clip, and is destroyed once 95% has played.
	    float dropY = Mathf.Lerp(initialY,initialY - 2 ,interpolation);	   
	    gameObject.transform.position = new Vector3(
		gameObject.transform.position.x,
		dropY,
		gameObject.transform.position.z
		);
	    
	    //Audio done, tragedy complete.
	    if(interpolation > 0.95f) Destroy(gameObject);
		
	}
    }
}
