/*
 * Moves this object on a sine cycle to stage day and night, fading the sunscreen tint and a tagged
 * light, toggling child particles, and swapping the Day- and Night-tagged player objects; Start
 * must cache those tagged objects before Update runs.
 */
using UnityEngine;
using System;

[Serializable]
public class NightAndDay : MonoBehaviour
{
    public float timeScale = 0.1f;  //Speed of change
    bool night = true;              //Player instantiation
    public GameObject sunscreen;    //Ambient tint
    
    public GameObject player;       //Player for instantiation
    GameObject playerDay;
    GameObject playerNight;
    Player playerComponent;
    Light specialLight;
    

    // Use this for initialization
    public virtual void Start()
    {
	playerDay = GameObject.FindWithTag("Day");
	playerNight = GameObject.FindWithTag("Night");
	playerComponent = player.GetComponent("Player") as Player;
	specialLight = GameObject.FindWithTag("SpecialLight").GetComponent("Light") as Light;

    }

    // Update is called once per frame
    public virtual void Update()
    {

        //Time-based sine wave; 6.28 = full rotation
        float timeRatio = Mathf.Sin(2 * Mathf.PI * Time.timeSinceLevelLoad * timeScale);
        
        //Positioning day/night orbits
        float dayNight = timeRatio * 15 - 5;
        // timeRatio spans -1 to 1, so the height runs from -20 to 10; with timeScale 0.1 one full
        // cycle takes 10 seconds.
        gameObject.transform.position = new Vector3(
            gameObject.transform.position.x,
            dayNight,
            gameObject.transform.position.z
        );
        
        // Dividing by 0.4 stretches the range to -1.9..3.1, beyond 0..1 alpha; for example
        // timeRatio 0.5 gives 1.85.
        float lightIntensity = 0.6f + timeRatio / 0.4f;
        
        Renderer rend = sunscreen.GetComponent("Renderer") as Renderer;
        Color c = rend.material.color;
        c.a = lightIntensity;
        
        rend.material.color = c;
        specialLight.intensity = lightIntensity/4;
        
        ParticleSystem particles = gameObject.GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem;
	
        // Intensity above 0.7 means lightIntensity above 2.8, that is timeRatio above 0.88.
        if(specialLight.intensity > 0.7f){
	   if(!particles.isPlaying) particles.Play();
	}else if(particles.isPlaying) particles.Stop();
    
	//Player instantiation    
        if(dayNight < -5 && night == false){
	   night = true;
	   playerDay.SetActive(false);
	   playerNight.SetActive(true);
	   playerComponent.facingRight = !playerComponent.facingRight;
	   playerComponent.velocity = 2;
	}
	
	// The night flag makes each branch run once per crossing of -5; night starts true, so the
	// first rise above -5 switches to the day player at speed 5.
	if(dayNight > -5 && night == true){
	 
	   night = false;
	   playerDay.SetActive(true);
	   playerNight.SetActive(false);
	   playerComponent.facingRight = !playerComponent.facingRight;
	   playerComponent.velocity = 5;
	}
	
    }
}
