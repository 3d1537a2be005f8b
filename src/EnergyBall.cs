using UnityEngine;

[System.Serializable]
public class EnergyBall : MonoBehaviour {
	
	//start position
	public Vector3 startPos;
	
	//movement
	public Vector3 moveBy;
	
	public virtual void Start (){
	
	}

	/// <summary>
	/// moveBy is added every frame with no time scaling.
	/// </summary>
	public virtual void Update (){
		//moving
		transform.position = transform.position + moveBy;
		
		//if out of range, remove
		if((transform.position - startPos).magnitude > 100)
			Destroy(gameObject);
	}
	
	//if it hits something it needs to disappear
	public virtual void OnCollisionEnter ( Collision col  ){
			Destroy(gameObject);
			
	}

}
