/*
 * A hidden block that, on its first hit, turns its Edges and NearDetectors children back on and
 * shows its renderer before the normal payout.
 */
using UnityEngine;

public class Block_Bonus_Hidden : Block_Bonus {

	protected override void Hit () {
		if (!used) {
			transform.Find ("Edges").gameObject.SetActive (true);
			transform.Find ("NearDetectors").gameObject.SetActive (true);
			blockRenderer.enabled = true;
		}
		base.Hit ();
	}
}
