using UnityEngine;
using System;

[Serializable]
public class PointTo : MonoBehaviour
{
	/// <summary>
	/// Must be set; LookAt runs each frame, so the facing follows the target.
	/// </summary>
	public GameObject target;

	// Use this for initialization
	public virtual void Start()
	{
        
	}
    
	// Update is called once per frame
	public virtual void Update()
	{
	    //Point straight at thing
        gameObject.transform.LookAt(target.transform.position);
	}
}
