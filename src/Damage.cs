/*
 * Arms a weapon collider only while the parent Animator's "Attack Layer" is in its "Attack" state,
 * plays a swing sound on entering that state, and on trigger contact subtracts random health:
 * 50–100% of maxDamage from enemies, 10–100% from players (with maxDamage 10: 5–10 versus 1–10).
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class Damage : MonoBehaviour
{
    public float maxDamage = 10;
    bool attack;

    // Use this for initialization
    public virtual void Start()
    {
        
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        Collider col = gameObject.GetComponent("Collider") as Collider;
        AudioSource audio = gameObject.GetComponent("AudioSource") as AudioSource;
        AudioSource audio1 = gameObject.GetComponentInParent(typeof(AudioSource)) as AudioSource;
        
        Animator animator = gameObject.GetComponentInParent(typeof(Animator)) as Animator;
        AnimatorStateInfo animatorState = animator.GetCurrentAnimatorStateInfo(animator.GetLayerIndex("Attack Layer"));
        bool isAttacking = animatorState.IsName("Attack");

        //enable and disable weapon col on key state
        col.enabled = isAttacking;


        if(isAttacking) {
      
            // && binds tighter than ||, so the sound starts on an attack's first frame, or again
            // mid-attack once this and the parent's AudioSource are both silent.
            if(!attack || !audio.isPlaying && !audio1.isPlaying){
                attack = true;
                audio.Play();
            }
        }

        // Clearing the flag lets the next attack sound on its first frame.
        if(!isAttacking && attack) attack = false;
    }
    
    
    // Called when object collides
    public virtual void OnTriggerEnter(Collider other)
    {
      //damage curves         
      if(other.CompareTag("Enemy"))
        other.GetComponent<Enemy>().health -= Random.Range(maxDamage*0.5f,maxDamage);
      
      //reduce damage for this
      if(other.CompareTag("Player"))
        other.GetComponent<Player>().health -= Random.Range(maxDamage*0.1f,maxDamage);
    }
}
