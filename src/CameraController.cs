/*
 * Drives a first-person camera that also runs the game's state machine. Update turns keyboard and
 * mouse input into a heading, a pitch and a position, then writes them back to the transform.
 * OnGUI draws either the menu screens or the in-game crosshair, depending on gameState. Menu
 * buttons, the escape key and the level-clear check move gameState between the STATE_ values.
 * levelUp fills the town through the Houses component and spawns UFOs and the gun, then switches
 * to STATE_GAME.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// Units added per frame while a key is held, so walking speed depends on frame rate; Start
	/// sets it to 0.05.
	/// </summary>
	public float moveSpeed;
	public Vector3 cameraPos;
	public Vector3 cameraLookAt;
	public Vector3 cameraForward;
	/// <summary>
	/// Heading in radians, measured from +x toward +z and kept in [0, 6.283) by getRotation;
	/// cameraVRot is the pitch, clamped to ±1.57.
	/// </summary>
	public float cameraHRot;
	public float cameraVRot;
	
	/// <summary>
	/// Both vectors have y = 0, so walking never changes height, even when looking up or down.
	/// </summary>
	public Vector3 moveForward;
	public Vector3 moveRight;
	
	public Vector2 mousePos;
	public Vector2 screenCenter;
	
	//reticle textures
	public Texture2D reticleTexture;
		//for when pointing at UFOs
		public Texture2D targetTexture;
		//for can shoot at / clickable
		public Texture2D allyTexture;
	
	//entities
	public GameObject objUFO;
	/// <summary>
	/// levelUp replaces this reference with the instance it spawns.
	/// </summary>
	public GameObject objGun;
	//Houses
	public GameObject houseManager;
	public Houses script;
	
	//energy ball
	public GameObject energyBall;
	
	//game stuff
	public int gameState;
	/// <summary>
	/// gameState is set to -1, which matches none of these, just before each levelUp call; levelUp
	/// then ends by setting STATE_GAME.
	/// </summary>
	public int STATE_MENU = 0;
	public int STATE_GAME = 1;
	public int STATE_GAME_MENU = 2;
	public int STATE_CREDITS = 3;
	public int STATE_INFO = 4;
	public int STATE_FINAL = 5;
	public int level;
	
	
	public virtual void  Start (){
		//start the camera at pi/2 so that it faces the houses
		moveSpeed = 0.05f;
	
		// 3.14 / 2 ≈ 1.57 rad, so cameraForward ≈ (0.0008, 0, 1), which faces +z.
		cameraHRot = 3.14f / 2;
		cameraVRot = 0;
		cameraForward = new Vector3(Mathf.Cos( cameraHRot), 0, Mathf.Sin(cameraHRot));
		
		// Subtracting a quarter turn gives the direction to the right of the heading: at 1.57 rad
		// it is ≈ (1, 0, 0).
		moveRight = new Vector3(Mathf.Cos(cameraHRot - 3.14f / 2 ), 0, Mathf.Sin(cameraHRot - 3.14f / 2));
		
		//initialize reticle textures
		reticleTexture = new Texture2D(1,1);
		// The 1x1 texture with alpha 0.25 is stretched by GUI.DrawTexture into a translucent bar;
		// Apply uploads the set pixel.
		reticleTexture.SetPixel(0,0, new Color(1, 1, 1, 0.25f));
		reticleTexture.Apply();
		
		targetTexture = new Texture2D(1,1);
		targetTexture.SetPixel(0,0, new Color(1, 0, 0, 0.25f));
		targetTexture.Apply();
		
		allyTexture = new Texture2D(1,1);
		allyTexture.SetPixel(0,0, new Color(0, 1, 0, 0.25f));
		allyTexture.Apply();
		
		gameState = STATE_MENU;
		level = 0;
	}

	
	public virtual void  Update (){
		// The lookup repeats each frame until the object is found; the GetComponent call below
		// needs houseManager to be non-null.
		if(houseManager == null)
			houseManager = GameObject.Find("HouseManager");
		if(script == null)
			script = (Houses)houseManager.GetComponent("Houses");
		
		
		cameraPos = transform.position;
		moveForward = new Vector3(Mathf.Cos( cameraHRot), 0, Mathf.Sin(cameraHRot));
		// Heading combined with pitch gives a unit vector: at HRot 0 and VRot 0.5 it is (cos 0.5,
		// sin 0.5, 0) ≈ (0.878, 0.479, 0).
		cameraForward = new Vector3(
			Mathf.Cos(cameraHRot) * Mathf.Cos(cameraVRot),
			Mathf.Sin(cameraVRot),
			Mathf.Sin( cameraHRot) * Mathf.Cos(cameraVRot));
		moveRight = new Vector3(Mathf.Cos(cameraHRot - 3.14f / 2 ), 0, Mathf.Sin(cameraHRot - 3.14f / 2));
		
		// Escape is handled first, so a state change takes effect before the shoot, move and
		// rotate steps check STATE_GAME in this frame.
		getEscape();
		getShoot();
		getMovement();
		getRotation();
		
		//to start next level
		if(! GameObject.FindWithTag("UFO") && gameState == STATE_GAME){
			// No object tagged UFO during play means the level is cleared.
			gameState = -1;
			levelUp();
		}
		
		
		// cameraPos was copied from the transform at the top of Update; writing it back here
		// applies this frame's movement.
		transform.position = cameraPos;
		// Looking at a point one unit along cameraForward orients the camera by heading and pitch.
		transform.LookAt(cameraPos + cameraForward);
		mousePos.x = Input.mousePosition.x;
		mousePos.y = Input.mousePosition.y;
		
	}
	
	public virtual void  OnGUI (){
		
		//Crosshair
		Texture2D curTexture = null;
		
		//for raycasting
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		RaycastHit hit;
		string objString = null;
		
		//screenCenter position (for menu buttons)
		screenCenter = new Vector2(Screen.width/2, Screen.height/2);
		
		//tells what level we're on and the gamestate. just for testing.
		GUI.Box(new Rect(Screen.width - 110, 10, 100, 25), "Level: " + level);
		GUI.Box(new Rect(Screen.width - 110, 100, 100, 25), "Game State: " + gameState);
		
		if(gameState == STATE_MENU){
			Screen.showCursor = true;
			// Button rects are fractions of the screen size, centred horizontally on
			// screenCenter.x.
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.1f, Screen.height*0.1f, Screen.width*0.2f, Screen.height*0.1f), "New Game")){
					// Resetting level to 0 makes levelUp clear the old town and UFOs, then start
					// level 1.
					gameState = -1;
					level = 0;
					levelUp();
				}
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.3f, Screen.width*0.14f, Screen.height*0.1f), "Credits")){
					gameState = STATE_CREDITS;
				}
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.5f, Screen.width*0.14f, Screen.height*0.1f), "How to Play")){
					gameState = STATE_INFO;
				}
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.7f, Screen.width*0.14f, Screen.height*0.1f), "Quit")){
					Application.Quit();
				}
			
		}
		else if(gameState == STATE_GAME){
			Screen.showCursor = false;
			curTexture = reticleTexture;
			// "-" means the centre ray hit nothing within 200 units, or hit an untagged object. A
			// hit on a UFO or Alien turns the crosshair red; a hit on a House or Weapon turns it
			// green.
			objString = "-";
			
			//if ray from center of camera will intersect,
			if(Physics.Raycast(ray, out hit, 200)){
				//if it's a UFO,
				if(hit.transform.gameObject.tag == "UFO"){
					curTexture = targetTexture;
					objString = "UFO";
				}
				if(hit.transform.gameObject.tag == "Alien"){
					curTexture = targetTexture;
					objString = "Alien";
				}
				if(hit.transform.gameObject.tag == "House"){
					curTexture = allyTexture;
					objString = "House";
				}
				if(hit.transform.gameObject.tag == "Weapon"){
					curTexture = allyTexture;
					objString = "Weapon";
				}
			}
			if(objString != "-")
				GUI.Box(new Rect(Screen.width/2 - 50, Screen.height/2 - 45, 100, 25), objString);
			
			//displays camera position. just for debugging.
			GUI.Box(new Rect(10, 10, 120, 25), "" + transform.position);
			//draw crosshair
			GUI.DrawTexture(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 1, 10, 3), curTexture);
			// The four bars are each 10 px long and 3 px thick, leaving a 20 px gap around the
			// screen centre.
			GUI.DrawTexture(new Rect(Screen.width / 2 + 10, Screen.height / 2 - 1, 10, 3), curTexture);
			GUI.DrawTexture(new Rect(Screen.width / 2 - 1, Screen.height / 2 - 20, 3, 10), curTexture);
			GUI.DrawTexture(new Rect(Screen.width / 2 - 1, Screen.height / 2 + 10, 3, 10), curTexture);
		
		}
		else if(gameState == STATE_GAME_MENU){
			Screen.showCursor = true;
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.1f, Screen.height*0.1f, Screen.width*0.2f, Screen.height*0.1f), "Resume Game")){
					gameState = STATE_GAME;
				}
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.3f, Screen.width*0.14f, Screen.height*0.1f), "New Game")){
					gameState = -1;
					level = 0;
					levelUp();
				}
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.7f, Screen.width*0.14f, Screen.height*0.1f), "Main Menu")){
					gameState = STATE_MENU;
				}
		}
		else if(gameState == STATE_CREDITS){
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.7f, Screen.width*0.14f, Screen.height*0.1f), "OK")){
					gameState = STATE_MENU;
				}
		}
		else if(gameState == STATE_INFO){
			if(GUI.Button(new Rect(screenCenter.x - Screen.width*0.07f, Screen.height*0.7f, Screen.width*0.14f, Screen.height*0.1f), "OK")){
					gameState = STATE_MENU;
				}
		}
	}
	
	public virtual void getMovement ()
	{
		if(gameState == STATE_GAME){
			if(Input.GetKey("w")){
				// W and S move along moveForward, A and D along moveRight; holding two keys adds
				// both vectors, about 1.41 times as fast.
				cameraPos = cameraPos + moveForward * moveSpeed;
			}
			if(Input.GetKey("s")){
				cameraPos = cameraPos + moveForward * -moveSpeed;
			}
			if(Input.GetKey("a")){
				cameraPos = cameraPos + moveRight * -moveSpeed;
			}
			if(Input.GetKey("d")){
				cameraPos = cameraPos + moveRight * moveSpeed;
			}
		}
	}
	
	public virtual void getRotation (){
		if(gameState == STATE_GAME){
			//movements
			if(Input.GetKey("left"))
				cameraHRot += 0.02f;
			if(Input.GetKey("right"))
				cameraHRot -= 0.02f;
			if(Input.GetKey("up"))
				cameraVRot += 0.02f;
			if(Input.GetKey("down"))
				cameraVRot -= 0.02f;
			
			//mouse
			cameraHRot += Input.GetAxis("Mouse X") * -0.05f;
			// Mouse X is negated, so moving the mouse right lowers the heading, just as the right
			// arrow does.
			cameraVRot += Input.GetAxis("Mouse Y") * 0.05f;
			
			//limits
			if ( !( cameraHRot < 6.283f) )
				cameraHRot -= 6.283f;
			// 6.283 ≈ 2π, so the heading wraps around; the pitch is clamped instead, so the view
			// never goes past straight up or straight down.
			if ( !( cameraHRot >= 0) )
				cameraHRot += 6.283f;
			if ( !( cameraVRot < 1.57f))
				cameraVRot = 1.57f;
			if ( !( cameraVRot > -1.57f))
				cameraVRot = -1.57f;
		}
	}

	
	/// <summary>
	/// The ball's moveBy is cameraForward, a unit vector, so it travels one unit per frame;
	/// EnergyBall removes it once it is over 100 units from startPos.
	/// </summary>
	public virtual void getShoot (){
		if(gameState == STATE_GAME){
			//energy ball shot
			if(Input.GetButtonDown("Fire1") || Input.GetKeyDown("space")){
				//spawns an energy ball
				// Spawned half a unit below the camera so the ball does not fill the view.
				GameObject ball = (GameObject)Object.Instantiate(energyBall, cameraPos + new Vector3(0, -0.5f, 0), Quaternion.identity);
				
				//gets the energy ball script
				EnergyBall ballScript = (EnergyBall)ball.GetComponent("EnergyBall");
				
				//sets its position to the camera
				ballScript.startPos = cameraPos;
				
				//referring to the x,y,z value of cameraForward
				ballScript.moveBy = cameraForward;
			}
		}
	}

	
	public virtual void getEscape (){
		// GetKeyUp fires once per release. Escape toggles between the game and the game menu,
		// returns from the credits and info screens, and quits from the main menu.
		if(Input.GetKeyUp("escape")){
			if(gameState == STATE_MENU)
				Application.Quit();
			else if (gameState == STATE_GAME)
				gameState = STATE_GAME_MENU;
			else if (gameState == STATE_CREDITS || gameState == STATE_INFO || gameState == STATE_FINAL)
				gameState = STATE_MENU;
			else if (gameState == STATE_GAME_MENU)
				gameState = STATE_GAME;
			
		}
	}
	
	/// <summary>
	/// Trace: New Game (level 0) clears all 55 slots, adds 10 houses, sets level to 1 and spawns 5
	/// UFOs. Clearing level 1 then adds 1 house, sets level to 2 and spawns 10 UFOs.
	/// </summary>
	public virtual void levelUp (){
		int numHouses = 0;
		int numUFOs = 0;
		
		//adding 10 houses for level 1
		if(level == 0){
			// A new game starts from an empty town: the last game's houses are hidden and its UFOs removed.
			for(var i = 0; i < 55; i++)
				script.removeHouse(i);
			// Destroy takes effect at the end of the frame, so old UFOs still exist while the new
			// ones are spawned below.
			foreach(GameObject oldUFO in GameObject.FindGameObjectsWithTag("UFO"))
				Destroy(oldUFO);
			numHouses = 10;
		}
		else
			numHouses = level;
		
		//to increment level
		level++;
		
		//number of UFOs scales with the level
		numUFOs = 5 * level;
		
		
		//the houses
		int j = 0;
		while(j < numHouses){
			// newHouse does nothing once 55 houses are shown, so requests beyond the free slots
			// are dropped.
			script.newHouse();
			j++;
		}
		
		//the UFOs
		j = 0;
		while(j < numUFOs){
			Object.Instantiate(objUFO);
			j++;
		}
		
		//the gun
		if(! GameObject.Find("aliengun"))
			objGun = (GameObject)Object.Instantiate(objGun);
		
		//to start game
		gameState = STATE_GAME;
	}
}
