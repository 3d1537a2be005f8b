using UnityEngine;

[System.Serializable]
public class RandomColor : MonoBehaviour {
	
	public virtual void Start (){
	
	}

	public virtual void Update (){
		
	}

}
