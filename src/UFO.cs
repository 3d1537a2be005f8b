using UnityEngine;

[System.Serializable]
public class UFO : MonoBehaviour {

	//the destination (x,y,z) coords
	public Vector3 destination;

	//speed of the UFO, should be randomized. 0.05f to 0.2f
	public float speed;
	
	//random house
	public int randomHouse;
	
	public GameObject houseManager;
	public Houses script;
	public CameraController controller;
	
	//for debugging
	public GameObject houseObj;

	//UFO state
	public int UFOstate;
	public int hp;
	public int numAliens;
	public int numAbductee;

	//UFO object
	public GameObject objUFO;

	/// <summary>
	/// Starts far out on a ring and heads for a random house, since state 1 is set before
	/// newDestination.
	/// </summary>
	public virtual void Start (){
		transform.position = chooseAway();
		UFOstate = 1;
		hp = 3;
		numAliens = 1;
		numAbductee = 0;
		houseManager = GameObject.Find("HouseManager");
		script = (Houses)houseManager.GetComponent("Houses");
		newDestination();
	}

	public virtual void Update (){
		if(houseManager == null)
			houseManager = GameObject.Find("HouseManager");
		if(script == null)
			script = (Houses)houseManager.GetComponent("Houses");
		// UFOs hold still unless a game is being played, so the game menu pauses the raid.
		if(controller == null)
			controller = (CameraController)Camera.main.gameObject.GetComponent("CameraController");
		if(controller.gameState != controller.STATE_GAME)
			return;
		//moves at a constant speed towards destination
		var vector = destination - transform.position;

		//add onto current position and multiply by speed
		transform.position = transform.position + (vector.normalized * speed);

		// Arrives when the distance left is less than one step; it snaps to the destination so it
		// does not overshoot and jitter.
		if(vector.magnitude < speed)
		{
			//removes the house from being 'visible'
			transform.position = destination;
			// Called on every arrival, including at the escape point; hiding an already hidden
			// house changes nothing.
			script.removeHouse(randomHouse);
			
			//for removal state of the UFO
			switch(UFOstate)
				{
					case 1: //UFO is at house, choose somewhere else
						UFOstate = -1;
						newDestination();
						break;
					case 2: //UFO is going towards a house with an alien only
					case 3: //UFO is going towards a house with an alien and an abductee
						break;
					case -1: //UFO is at final destination, destroys itself
						Destroy(gameObject);
						break;
				}
		}
	
		//checks the house is still visible, changes destination if not
		if(!(script.visible[randomHouse]) && UFOstate == 1)
			newDestination();
	}
	
	//if hit by energy shot
	public virtual void OnCollisionEnter ( Collision col  ){
		
		// UFOs that bump into each other both pick new destinations.
		if(col.gameObject.tag == "UFO")
			newDestination();
		
		if(col.gameObject.tag == "Energy"){
			hp -= 1;
			if(hp <= 0)
				Destroy(gameObject);
		}
	}

	public virtual void newDestination (){
		//chooses a random speed for the UFO between 0.05f and 0.2f
		speed = Random.Range(0.05f, 0.2f);
		
		//chooses a random destination for the UFO
		//x, y, z as a vector
		destination = new Vector3(Random.Range(-60, 60), Random.Range(5, 25), Random.Range(-60, 60));
		// The random point is only kept for states other than 1 and -1.
		if(UFOstate == 1)
			destination = chooseHouse();
		if(UFOstate == -1)
			destination = chooseAway();
	}
	
	//chooses a random house
	public Vector3 chooseHouse(){
		// Any of the 55 slots can be chosen, hidden ones too; Update then retargets.
		randomHouse = Random.Range(0, 55);
		
		houseObj = script.houseList[randomHouse];
		return new Vector3(houseObj.transform.position.x, Random.Range(5, 25), houseObj.transform.position.z);
	}
	
	public Vector3 chooseAway(){
		//random r, random theta
		//x = r * cos(theta), y = random 5 to 25, z = r * sin(theta)
		float theta = Random.Range(0.0f, 6.283f);
		// The int overload gives a whole radius from 60 to 299, outside the house area of about
		// -60 to 60.
		float radius = Random.Range(60, 300);
		return new Vector3((Mathf.Cos(theta) * radius), Random.Range(5, 25), (Mathf.Sin(theta) * radius));
	}
		
}
