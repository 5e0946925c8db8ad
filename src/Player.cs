using UnityEngine;
using System;

[Serializable]
public class Player : MonoBehaviour
{
    public float velocity = 2;
    Vector3 groundNormal = Vector3.up; //For direction-stuff
    public bool facingRight = true;
    public float health = 100;
    float lastHealth;

    public GameObject healthbar;
    public GameObject magician;

    public GameObject trackingCamera;    

    public GameObject moon;
    public GameObject sunscreen;
    
    public Material bright;
    
    /// <summary>
    /// Ending stage: 0 alive, 1 drop collider, 2 fall to y -2, 3 spawn magician, 4 rise, 5 texture
    /// moon, 6–9 brighten, then reload.
    /// </summary>
    public int theEnd = 0;

    // Use this for initialization
    public virtual void Start()
    {
	lastHealth = health;
    }

    // Update is called once per frame
    public virtual void Update()
    {
      //Ending sequence	
      if(theEnd > 0){
      
	  switch(theEnd){
	  
		case 1 : theEnd = 2;
			 
			 //Ground ignores you
			 Collider col = gameObject.GetComponent("Collider") as Collider;
			 // The rigidbody is still dynamic, so gravity pulls the player through the ground.
			 col.enabled = false;			 
			 break;
		
		case 2 : 
			 //Drop thru ground
			 if(gameObject.transform.position.y < -2) theEnd = 3;
			 break;
		
		case 3 : theEnd = 4;
			 
			 //End character
			 magician = Instantiate(magician, gameObject.transform.position + Vector3.down * 5, Quaternion.identity)as GameObject;

			 GameObject dayPlayer = GameObject.FindWithTag("Day");
			 // FindWithTag skips inactive objects, and one of the pair is already off.
			 if(dayPlayer) dayPlayer.SetActive(false);
			 GameObject nightPlayer = GameObject.FindWithTag("Night");
			 if(nightPlayer) nightPlayer.SetActive(false);

			 Rigidbody rigidbody = gameObject.GetComponent("Rigidbody") as Rigidbody;
			 rigidbody.isKinematic = true;

	 		 break;

		case 4 :
		
			 //Rise up
		         gameObject.transform.position = new Vector3(			 
			     gameObject.transform.position.x,
			     gameObject.transform.position.y + 0.1f,
			     gameObject.transform.position.z
			     );
			 
			 //Zoom closer
			 gameObject.transform.position = new Vector3(			 
			     gameObject.transform.position.x,
			     gameObject.transform.position.y,
			     gameObject.transform.position.z - 0.025f
			     );

			 //Character rises into moon
			 magician.transform.position = new Vector3(
			    magician.transform.position.x,
			    magician.transform.position.y + 0.2f,
			    magician.transform.position.z
			    );

			 if(magician.transform.position.y > 30) theEnd = 5;
		         break;
		
		case 5 : 
			 //Project end to moon
			 theEnd = 6;

			 Renderer rendMoon = moon.GetComponent("Renderer") as Renderer;
			 rendMoon.material.mainTexture = magician.GetComponent<Renderer>().material.mainTexture;
			 break;

		default : 
			  // Entered at 6 and counts up each frame; the reload follows on the fourth pass.
			  theEnd += 1;
			  
			  //Skyhigh sun
			  Renderer rendSun = moon.GetComponent("Renderer") as Renderer;
			  rendSun.material = bright;

			  //Auto-bright background
			  Renderer rendBack = sunscreen.GetComponent("Renderer") as Renderer;
			  rendBack.material = bright;


			  //Full restart
			  if(theEnd > 9) Application.LoadLevel(Application.loadedLevel);
			  break;
			  
	  }
	
      } else {

	//Are my components acessible?	 
        Rigidbody rigidBody = gameObject.GetComponent("Rigidbody") as Rigidbody;
        // Every child animator is driven, covering both the day and night models.
        Component[] animators = gameObject.GetComponentsInChildren(typeof(Animator));
        
	//Setup a raycast envelope for collision edge-cases
	RaycastHit info = new RaycastHit();
	// Only Ground hits update the normal; otherwise the last one is kept.
	if(Physics.SphereCast(gameObject.transform.position,0.5f,Vector3.down, out info, 2)) {
		Debug.DrawRay(gameObject.transform.position, info.normal, Color.magenta);
	        if(info.collider.CompareTag("Ground"))
			groundNormal = info.normal;
	}

        //Re-calculate direction from player
        Vector3 move = groundNormal * 0.1f;

        //Integrate Vector3.right from alternate perspectives
        Vector3 keyMove = move;
        // On flat ground these are -z, +z, +x and -x; on slopes they tilt along the surface.
        Vector3 backward = Vector3.Cross(groundNormal, Vector3.right);
        Vector3 forward = -backward;
        Vector3 rightward = Vector3.Cross(groundNormal, forward);
        Vector3 leftward = -rightward;        

        if(Input.GetKey("left"))  keyMove += leftward;
        if(Input.GetKey("right")) keyMove += rightward;
        if(Input.GetKey("up"))    keyMove += forward;
        if(Input.GetKey("down"))  keyMove += backward;

	//Movement toward slope, precent from perp-slope with camera influence
        float moveX = 0;
	// Only an arrow key can make keyMove differ from move; otherwise moveX stays 0.
	if(keyMove != move){
	
          //Start specifies player's center; mag = slightly outer of col
	  if(Physics.SphereCast(gameObject.transform.position + Vector3.up, 1, keyMove + Vector3.down, out info, keyMove.magnitude * 3) && info.collider.CompareTag("Limit"))
	  	keyMove = info.normal;
			
          // Only x and z are set, so vertical velocity stays with physics; diagonals move about
          // 1.41 times faster.
          Vector3 vel = rigidBody.velocity;
          vel.x = keyMove.x * velocity;
          vel.z = keyMove.z * velocity;
          rigidBody.velocity = vel;
          Debug.DrawRay(gameObject.transform.position, keyMove, Color.red);
		
	  move = keyMove;

	  //Players with "more direction" should call the camera
          moveX = Mathf.Abs(move.x) <= 0.1f ? move.z : move.x;	
          if(moveX > 0.1f && facingRight == false) facingRight = true;
          if(moveX < -0.1f && facingRight == true) facingRight = false;
	  
	}

	//Animation Movement-Types
        foreach(Component anim in animators){
            ((Animator)anim).SetFloat("speed", moveX);
            ((Animator)anim).SetBool("facingRight", facingRight);
        }

        Debug.DrawRay(gameObject.transform.position, groundNormal, Color.cyan);
           
	//Overlay all changes before release...
        Debug.DrawRay(gameObject.transform.position, Vector3.up, Color.yellow);
       
	//If hit...
        if(health < lastHealth) 
	{
		//Huzzah!
		lastHealth = health;
		AudioSource audio = gameObject.GetComponent("AudioSource") as AudioSource;
		if(!audio.isPlaying)audio.Play();

		//Health-bar
		float lifeTime = Mathf.Max(0,health/10f);
		Vector3 scalerStep = healthbar.transform.localScale;
		scalerStep.x = lifeTime;
		healthbar.transform.localScale = scalerStep;
		
		if(health < 0){
		  
			//Start ending the game.
		  	theEnd = 1;		
		}

		
	}
      }
    }


    // Persistent collisions, meaning the player is always able to move perp to ground or object
    public virtual void OnCollisionStay(Collision collisionInfo)
    {
	// Every Ground contact overwrites the normal, so the last one listed wins.
	foreach(ContactPoint contact in collisionInfo.contacts)
	    if(contact.otherCollider.CompareTag("Ground"))
		    groundNormal = contact.normal;
    }
}
