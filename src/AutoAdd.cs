/*
 * Provides an editor context-menu action that places one instance of a prefab under each direct
 * child of this object.
 */
using UnityEngine;

public class AutoAdd : MonoBehaviour {

	public GameObject prefabForAdd;

	[ContextMenu("Add to child")]
	public void AddPrefab(){
		// New instances go under the children and not under this transform, so the child count
		// stays fixed during the loop.
		int len = transform.childCount;
		for (int i = 0; i < len; i++) {
			GameObject prefab = GameObject.Instantiate (prefabForAdd);
			Transform target = transform.GetChild (i);

			// Passing false keeps the prefab's own local position, rotation and scale under the
			// new parent.
			prefab.transform.SetParent (target, false);
		}
	}
}
