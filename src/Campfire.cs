using UnityEngine;

/// <summary>
/// Any animal inside the fire's trigger is forced to panic and loses aggression every physics step
/// it stays; an animal whose collider carries no Bot is left alone.
/// </summary>
public class Campfire : MonoBehaviour {
	void OnTriggerStay(Collider coll){
		if (coll.tag == "Animal") {
			Bot bot = coll.GetComponent<Bot> ();
			if (bot == null)
				return;
			bot.isPanicState = true;
			bot.isAgressive = false;
		}
	}
}
