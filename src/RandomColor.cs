/*
 * Gives the object's material a random opaque colour once, at start.
 */
using UnityEngine;

[System.Serializable]
public class RandomColor : MonoBehaviour {
	
	public virtual void Start (){
		renderer.material.color = new Color(Random.value, Random.value, Random.value, 1);
	}

	public virtual void Update (){
		
	}

}
