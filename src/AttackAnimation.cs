using UnityEngine;
using System;

[Serializable]
public class AttackAnimation : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
        
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
		Animator animator = gameObject.GetComponent("Animator") as Animator;
		
		// Holding space sets the trigger on every frame, not only on the press.
		if(Input.GetKey("space")) animator.SetTrigger("attack");
    }
}
