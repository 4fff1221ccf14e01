using UnityEngine;

/// <summary>
/// Any animal inside the fire's trigger is forced to panic and loses aggression every physics step
/// it stays; the animal collider must carry a Bot.
/// </summary>
public class Campfire : MonoBehaviour {
	void OnTriggerStay(Collider coll){
		if (coll.tag == "Animal") {
			Bot bot = coll.GetComponent<Bot> ();
			bot.isPanicState = true;
			bot.isAgressive = false;
		}
	}
}
