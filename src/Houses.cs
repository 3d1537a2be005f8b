/*
 * Keeps 55 house slots and shows or hides each one by moving it to height 0 or -10 every frame,
 * based on its visible flag. newHouse and removeHouse pick random hidden or shown slots and adjust
 * the counts. Update then recounts houses and occupied slots from the flags, and OnGUI displays
 * those counts.
 */
using UnityEngine;

[System.Serializable]
public class Houses : MonoBehaviour
{
	public GameObject[] houseList;
	/// <summary>
	/// Update indexes all 55 slots, so houseList needs at least 55 entries.
	/// </summary>
	public bool[] visible = new bool[55];
	public bool[] occupied = new bool[55];
	public int numHouses = 0;
	public int numPeople = 0;

	public virtual void Start()
	{
		for(var i = 0; i < 55; i++)
		{
			visible[i] = false;
			occupied[i] = false;
		}

	}

	public virtual void Update()
	{
		numHouses = 0;
		numPeople = 0;

		for(var i = 0; i < 55; i++)
		{
			Vector3 pos = houseList[i].transform.position;
			if(visible[i])
			{
				numHouses += 1;
				pos.y = 0;
				houseList[i].transform.position = pos;
				if(occupied[i])
					numPeople += 1;
			}
			else
			{
				pos.y = -10;
				houseList[i].transform.position = pos;
			}
		}
	}
	
	public virtual void OnGUI(){
		GUI.Box(new Rect(Screen.width - 110, 40, 100, 25), numHouses + " houses");
		GUI.Box(new Rect(Screen.width - 110, 70, 100, 25), numPeople + " people");
	
	}

	public virtual void newHouse()
	{
		if(numHouses < 55)
		{
			var rand = Random.Range(0, 55);
			// This retries until it finds a hidden slot; the numHouses < 55 check means one exists
			// while the count matches the flags.
			while(visible[rand])
			{
				rand = Random.Range(0, 55);
			}
			visible[rand] = true;
			occupied[rand] = true;
			numHouses += 1;
			numPeople += 1;
		}
	}

	public virtual void removeHouse()
	{
		if(numHouses > 0)
		{
			var rand = Random.Range(0, 55);
			while(!visible[rand])
			{
				rand = Random.Range(0, 55);
			}
			visible[rand] = false;
			occupied[rand] = false;
			numHouses -= 1;
		}
	}

	/// <summary>
	/// Called by levelUp for every slot, and by UFO for its target house.
	/// </summary>
	public virtual void removeHouse(int houseNum)
	{
		// A house that is already hidden is ignored.
		if(visible[houseNum])
		{
			visible[houseNum] = false;
			occupied[houseNum] = false;
			numHouses -= 1;
		}
	}

}
