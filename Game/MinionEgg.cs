/*
 * Pickup that adds a follower to the Minion when collected.
 */
using UnityEngine;

public class MinionEgg : GameItemObjectBase {

	protected override void earn() {
	
		GameObject.Find ("Minion").GetComponent<Minion>().AddFollower ();
	}
}
