/*
 * Base ScriptableObject that gives game assets an id, a name and description text.
 */
using UnityEngine;

public class GameEntity : ScriptableObject {
	
	public int id;
	public string Name;
	public string descriptin;
}
