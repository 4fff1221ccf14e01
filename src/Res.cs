/*
 * A harvestable world object: hits lower useCountToDestroy, and when the count runs out the
 * resource pays out and goes away for a while. ResourceManager.GetItemFromRay or Collect lowers
 * the count. GetItemFromRay then calls Delete, which after 0.1 s runs ReplaceToPrefab to award
 * gold, bump player stats and start a respawn coroutine, or destroys the object. The enabled field
 * gates Collect and the ray lookups and is cleared while a respawn wait runs. ShowInfo and
 * HideInfo drive the info GUI with the remaining fraction.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

// Controll resources.
public class Res : MonoBehaviour, Str_Island_Game.IInteractableEntity
{
	// interactive
	public bool canUsing;
	/// <summary>
	/// Hits needed per cycle; useCountToDestroy is reset to it in Awake and after each respawn
	/// wait.
	/// </summary>
	public int useCountMax;
	/// <summary>
	/// Remaining hits, lowered by Collect and by ResourceManager.GetItemFromRay; harvesting happens
	/// once it is zero or below.
	/// </summary>
	public int useCountToDestroy;
	public int amountMin;
	public int amountMax;
	public ResType resType;

	// active
	public GameObject prefab;
	private MeshRenderer mRenderer;
	private BoxCollider bCollider;
	private MeshCollider mCollider;
	/// <summary>
	/// When true the object stays visible while it waits to respawn; only enabled is toggled.
	/// </summary>
	public bool endless = true;
	/// <summary>
	/// Harvest gate read by Collect and by ResourceManager's ray methods; false while a respawn
	/// wait runs.
	/// </summary>
	public bool enabled = true;

	private bool replaceMesh = true;

	/// <summary>
	/// Integer Random.Range excludes the maximum, hence the +1: amountMin 2 and amountMax 4 give 2,
	/// 3 or 4. Each read rolls anew.
	/// </summary>
	public int Amount { get { return Random.Range (amountMin, amountMax + 1); } }

	/// <summary>
	/// Falls back to a child MeshRenderer for models whose mesh sits below the root; the colliders
	/// are looked up only on this object and may be null.
	/// </summary>
	private void Awake()
	{
		useCountToDestroy = useCountMax;
		mRenderer = GetComponent<MeshRenderer> ();
		if(mRenderer == null)
		{
			mRenderer = GetComponentInChildren<MeshRenderer> ();
		}
		bCollider = GetComponent<BoxCollider> ();
		mCollider = GetComponent<MeshCollider> (); // normal coll
	}

	public void Delete()
	{
		// Invoke by method name defers ReplaceToPrefab by 0.1 s.
		Invoke ("ReplaceToPrefab", 0.1f);
	}

	void ReplaceToPrefab()
	{
		GameManager.Instance.sndFX.Play ();

		// Integer Random.Range excludes 26, so gold is 10 to 25.
		int gold = Random.Range (10, 26);

		if(resType == ResType.MINT_34 || resType == ResType.SUNFLOWER_SEED_27)
		{
			GameManager.Instance.playerController.AddGold (gold);
			StartCoroutine (StartSpawnMine(300));
		}
		else if(resType == ResType.TIMBER_30)
		{
			GameManager.Instance.playerController.AddGold (gold);
			GameManager.Instance.playerController.player.statTreesCut++;
			StartCoroutine (StartSpawnTree(300));
		}
		else if(resType == ResType.STONE_26 || resType == ResType.COAL_06 || resType == ResType.FLINT_11)
		{
			GameManager.Instance.playerController.AddGold (gold);
			GameManager.Instance.playerController.player.statOreMined++;
			StartCoroutine (StartSpawnMine(300));
		}
		else
		{
			// Other types are removed for good; the parent is destroyed when present so a wrapper
			// object goes with it.
			Transform parent = GetComponent<Transform> ().parent;
			if (parent != null) {
				Destroy (transform.parent.gameObject);
			} else {
				Destroy (gameObject);
			}
		}
	}

	public void ShowInfo()
	{
		// The cast to float avoids integer division: 2 of 5 hits left shows 0.4 rather than 0.
		GameManager.Instance.SetObjectInfoGUI (ResourceManager.Instance.GetResourceName (resType), (float)useCountToDestroy / useCountMax);
	}

	public void HideInfo()
	{
		GameManager.Instance.HideObjectInfoGUI ();
	}

	/// <summary>
	/// Each swing takes one use; the last one puts the resource into the island player's inventory
	/// and starts the respawn wait.
	/// </summary>
	public void Collect(PlayerController.Weapon kind)
	{
		if (!enabled)
			return;
		useCountToDestroy--;
		if (useCountToDestroy <= 0)
		{
			// Reward and respawn come only on the hit that reaches zero; the count is reset only
			// when StartSpawnMine's wait ends.
			AddToPlayerInventory (resType, Amount);
			StartCoroutine (StartSpawnMine (300));
		}
	}

	/// <summary>
	/// Only the fishing pole fishes; a fish comes half the time, as in PlayerController.Fishing.
	/// </summary>
	public void Fishing(PlayerController.Weapon kind)
	{
		if (kind == PlayerController.Weapon.FISHPOLE && Random.Range (0, 2) > 0)
		{
			AddToPlayerInventory (ResType.FISH_09, 1);
		}
	}

	void AddToPlayerInventory(ResType type, int count)
	{
		// Builds a fresh InventoryItem from the resources table entry for type and appends it to
		// the island player's inventory.
		InventoryItem item = ScriptableObject.CreateInstance<InventoryItem> ();
		item.Info.icon = ResourceManager.Instance.GetResourceIcon (type);
		item.Info.name = ResourceManager.Instance.GetResourceName (type);
		item.Info.description = ResourceManager.Instance.GetResourceInfo (type);
		item.Info.count = count;
		Singleton<ResourceManager>.Instance.Player.inventory.Add (item);
	}

	/// <summary>
	/// With time 300 the tree falls under physics for 150 s, vanishes for 150 s, then snaps back to
	/// its parent's pose, kinematic and whole. Needs a Rigidbody, an AudioSource, a BoxCollider and
	/// a parent.
	/// </summary>
	IEnumerator StartSpawnTree(float time)
	{
		Rigidbody rb = GetComponent<Rigidbody> ();
		GetComponent<AudioSource> ().Play ();

		rb.isKinematic = false;

		yield return new WaitForSeconds (time/2);

		bCollider.enabled = false;
		mRenderer.enabled = false;

		yield return new WaitForSeconds (time/2);

		rb.isKinematic = true;
		transform.position = transform.parent.position;
		transform.rotation = transform.parent.rotation;
		bCollider.enabled = true;
		mRenderer.enabled = true;
		enabled = true;
		useCountToDestroy = useCountMax;
	}

	/// <summary>
	/// Endless resources only block harvesting for time seconds; otherwise the renderer and
	/// whichever collider exists, box first, are hidden and restored. StopAllCoroutines at the end
	/// of the endless branch also halts any other coroutine on this component.
	/// </summary>
	IEnumerator StartSpawnMine(float time)
	{
		if (endless) {
			enabled = false;

			yield return new WaitForSeconds (time);

			enabled = true;
			useCountToDestroy = useCountMax;
			StopAllCoroutines ();
		} else if (bCollider != null) {
			enabled = false;
			mRenderer.enabled = false;
			bCollider.enabled = false;

			yield return new WaitForSeconds (time);

			mRenderer.enabled = true;
			bCollider.enabled = true;
			enabled = true;
			useCountToDestroy = useCountMax;
		} else if (mCollider != null) {
			enabled = false;
			mRenderer.enabled = false;
			mCollider.enabled = false;

			yield return new WaitForSeconds (time);

			mRenderer.enabled = true;
			mCollider.enabled = true;
			enabled = true;
			useCountToDestroy = useCountMax;
		}
	}
}
