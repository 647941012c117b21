/*
 * Each frame, moves the foreground marker to mirror the player's MarbleControl direction: dir.x
 * drives local x and dir.z drives local y, both scaled by range, so a dir.x of 0.5 gives 47.5.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {
	
	public Transform foreground;
	public float range=95;
	
	void Start () {}
	
	void Update ()
	{
		if(!LevelCenter.Instance){return;}
		GameObject player=LevelCenter.Instance.player;
		if(player)
		{
			Vector3 pos=foreground.localPosition;

			pos.x=player.GetComponent<MarbleControl>().dir.x*range;
			pos.y=player.GetComponent<MarbleControl>().dir.z*range;
			
			foreground.localPosition=pos;
		}
	}
}
