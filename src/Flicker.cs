using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class Flicker : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
        
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
	// Perlin output near 0–1 gives an intensity of roughly 2 to 6.
	float intensity = Mathf.PerlinNoise(Time.time / 4, Random.Range(0, 0.1f)) * 4 +2;
	gameObject.GetComponent<Light>().intensity = intensity;
    }
}
