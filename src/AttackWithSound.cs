/*
 * While space is held, fires the Animator's attack trigger each frame and calls PlayDelayed on the
 * AudioSource with soundDelay; damage goes unread here.
 */
using UnityEngine;
using System;

[Serializable]
public class AttackWithSound : MonoBehaviour
{
    public float damage = 10;
    public float soundDelay;

    // Use this for initialization
    public virtual void Start()
    {
        
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
		Animator animator = gameObject.GetComponent("Animator") as Animator;
		
		if(Input.GetKey("space")){
            animator.SetTrigger("attack");
            GetComponent<AudioSource>().PlayDelayed(soundDelay);
        }
    }
}
