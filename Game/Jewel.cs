/*
 * Pickup that passes its coin value to Minion.EarnedChoco when collected.
 */
using UnityEngine;

public class Jewel : GameItemObjectBase {

	public int                coin=1;

	protected override void earn() {
		
		GameObject.Find ("Minion").GetComponent<Minion>().EarnedChoco( coin ); 
	}
}
