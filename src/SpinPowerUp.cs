/*
 * Spins its object 2 degrees per frame about the x axis.
 */
using UnityEngine;

[System.Serializable]
public class SpinPowerUp : MonoBehaviour {


	public virtual void Start (){
	
	}

	public virtual void Update ()
	{
	
		transform.Rotate(new Vector3(2, 0, 0));
	
	
	}

}
