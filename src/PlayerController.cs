/*
 * Runs a first-person survival player: each frame it reads cross-platform input, calls the
 * fire-button delegate, and drains or restores the energy, food and health held in a
 * PlayerProfile. The fire-button delegate points at either weapon use or building placement.
 * Firing a weapon spends that weapon's required energy and one of its uses. It then triggers the
 * hit animation, damages an animal by ray or sphere test, gathers a resource or starts fishing,
 * and starts a cooldown that greys the action button. Build mode swaps the delegate target and
 * moves a preview to where the camera points; confirming it places the real prefab and uses up one
 * matching inventory item. Start must run first, because it creates the profile that every stat
 * method reads.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;


public class PlayerController : MonoBehaviour 
{
    [Serializable]
    public enum Weapon
    {
        AXE,
        PICK,
        KNIFE,
        SWORD,
        BOW,
        ARM,
        FISHPOLE,
    }
    public GameObject hitScreen;
    public Animator anim;
    public Image weaponFillImg;
    /// <summary>
    /// Seconds left in the running fire cooldown; Delay counts it down and turns it into the button
    /// fill.
    /// </summary>
    private float curWeaponDelay;
    /// <summary>
    /// True while Delay runs; UpdateActionButton leaves the button tint alone then, so energy
    /// checks don't cut the cooldown greying short.
    /// </summary>
    private bool fireCooldown;
    /// <summary>
    /// Signature of whatever the fire button runs; playerAction holds WeaponAction normally and
    /// only Build while in build mode.
    /// </summary>
    private delegate void PlayerAction();

    [Serializable]
    public class WeaponObject
    {
        public Sprite sprite;
        public Weapon weaponType;
        public GameObject model;
        
        public int stoneDamage;// stone damage ++
        public int treeDamage;// tree damage +
        /// <summary>
        /// Copied into the controller's actionDistance by SetWeapon. It sets the bow ray length,
        /// the melee sphere offset and the resource ray reach.
        /// </summary>
        public float damageDistance;
        /// <summary>
        /// Copied into the controller's weaponForce; used as melee damage, as the scale of bow
        /// damage and as the force passed to resource gathering.
        /// </summary>
        public int weaponForce;

        public GameObject bullet;// if not NULL - spawn bullet // for bow

        /// <summary>
        /// Names an Animator layer, not a trigger: the layer methods below look it up with
        /// GetLayerIndex and set its weight.
        /// </summary>
        public string animFire;
        public float delay;

        public AudioSource snd;

        /// <summary>
        /// Set by Fire and read by SpawnProjectile for both the spawn offset and the facing.
        /// </summary>
        private Vector3 _direction;// for arrow
        /// <summary>
        /// Remaining uses; the controller's Fire refuses at zero and takes one per successful shot.
        /// </summary>
        public int num = 1000;
        /// <summary>
        /// Cooldown length in seconds, handed to the Delay coroutine.
        /// </summary>
        public float reloardTime = 1.0f;
        /// <summary>
        /// Energy taken per shot, on the profile's 0..1 scale that the bars display; it also
        /// decides when the action button greys out.
        /// </summary>
        public float requiredEnergy = 0.1f;
        /// <summary>
        /// Per-weapon gate checked by WeaponAction; SetActive resets it to true.
        /// </summary>
        public bool canFire = true;

        /// <summary>
        /// EnableWeapon calls this for every entry, so only the models of the selected type stay
        /// visible.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if (model != null)
            {
                model.SetActive(isActive);
            }
            canFire = true;
        }

        /// <summary>
        /// Plays the sound, then drives the controller in a fixed order: hit animation, damage to
        /// animals, then resource gathering. It reaches the controller through
        /// GameManager.Instance.playerController, so that field must point at this player.
        /// </summary>
        public void Fire(Vector3 direction)
        {
            if (snd != null)
            {
                snd.Play();
            }
            _direction = direction;
            GameManager.Instance.playerController.anim.SetTrigger("Hit");
            GameManager.Instance.playerController.WeaponDamageRayHit();
            GameManager.Instance.playerController.GetResource();
        }

        /// <summary>
        /// Camera forward is unit length, so the projectile appears one unit ahead of the model
        /// along the aim and faces it. The method returns whether anything was spawned.
        /// </summary>
        public bool SpawnProjectile()
        {
            if (bullet != null)
            {
                GameObject.Instantiate(bullet, model.transform.position + _direction, Quaternion.LookRotation(_direction));
                return true;
            }
            return false;
        }

        /// <summary>
        /// SetWeapon pairs this with the previous weapon's DeactivateWeaponLayer, so only the
        /// current weapon's layer carries weight 1.
        /// </summary>
        public void ActivateWeaponLayer()
        {
            GameManager.Instance.playerController.anim.SetLayerWeight(GameManager.Instance.playerController.anim.GetLayerIndex(animFire), 1.0f);
        }

        public void DeactivateWeaponLayer()
        {
            GameManager.Instance.playerController.anim.SetLayerWeight(GameManager.Instance.playerController.anim.GetLayerIndex(animFire), 0.0f);
        }
    }

    public WeaponObject[] weapons;
    
    /// <summary>
    /// The key for every weapon lookup. Change it only through SetWeapon so that layers, models,
    /// reach and icons follow.
    /// </summary>
    public Weapon currentWeapon = Weapon.ARM;
    public float fireEnergy = 0.1f;
    /// <summary>
    /// Controller-level fire gate. It is false during the Delay cooldown and while energy is below
    /// the weapon's requirement, and it is separate from WeaponObject.canFire.
    /// </summary>
    private bool canFire = true;

    /// <summary>
    /// Default values only; SetWeapon overwrites this and weaponForce from the selected weapon.
    /// </summary>
    public float actionDistance = 2.5f;
    public int weaponForce = 1;
    /// <summary>
    /// Build state: the preview prefab, the placed prefab, the live preview instance, the placement
    /// flag, the source item, and beforBuild, which is the weapon restored after placing.
    /// </summary>
    private GameObject build_prefab;
    private GameObject build_prefabPut;
    private GameObject build_tmp;
    private bool isCanBuild;
    private ResourceItem build_resItem;
    private Weapon beforBuild;

    public Text txtGold;
    public Text txtXP;
    public Image barHP;
    public Image barEnergy;
    public Image barFood;
    /// <summary>
    /// Keeps the level-up screen from appearing on the first UpdateTxtGold call, which comes from
    /// Start.
    /// </summary>
    private bool firstLoad = true;
    /// <summary>
    /// Energy regained per second while standing still.
    /// </summary>
    public float recoverySpeed;
    /// <summary>
    /// Food removed every two seconds; once food is empty, half of it is taken from health instead.
    /// </summary>
    public float hungerSpeed;
    private float _hungerTimer;
    private PlayerAction playerAction;
    public PlayerProfile player;
    public Camera playerCamera;
    public float minEnergyToRun = 0.05f;
    public float minEnergyToJump = 0.05f;
    public float minEnergyToAction = 0.1f;
    /// <summary>
    /// Collects elapsed time; CheckItemInfo runs when it passes 0.9 s, and GetResource sets it to 1
    /// to force a refresh on the next frame.
    /// </summary>
    private float updateGUITimer;
    public WeatherController weatherController;

    // Player panel stats
    public Text txtStat_hp;
    public Text txtStat_energy;
    public Text txtStat_food;
    public Text txtStat_xp;
    public Text txtStat_gold;
    public Text txtStat_survived;
    public Text txtStat_animalskilled;
    public Text txtStat_crafteditems;
    public Text txtStat_walked;
    public Text txtStat_treescut;
    public Text txtStat_oreminedd;

    // for player panel stats
    private Vector3 stats_positionOld = Vector3.zero;
    private Vector3 stats_positionNew = Vector3.zero;

    /// <summary>
    /// Stops a second gold shake from starting while one is running.
    /// </summary>
    private bool _txtGoldIsShaked;
    /// <summary>
    /// Scale multiplier sampled over t from 0 to 1; both the gold and HP shakes use it.
    /// </summary>
    public AnimationCurve GoldShakeCurve;

    private bool _txtHPIsShaked;        


    /// <summary>
    /// Supplies the radius and height for IsOnGround.
    /// </summary>
    private CapsuleCollider m_Capsule;

    /// <summary>
    /// rfpController supplies the velocity for energy drain, while RFPCscr receives the jump
    /// request.
    /// </summary>
    public RigidbodyFirstPersonController rfpController;
    public RigidbodyFirstPersonController RFPCscr;

    /// <summary>
    /// True while the Jump coroutine runs, so UpdateJumpButton can't re-enable the button early.
    /// </summary>
    private bool JumpCooldown;
    private bool canJump = true;
    public Image btnJump;

    /// <summary>
    /// True while the Run coroutine runs, with the same role for the run button.
    /// </summary>
    private bool runCooldown;
    private bool canRun = true;
    public Image btnRun;


    // Damage
    private Collider[] hitResult;
    public LayerMask animalLayer;

    /// <summary>
    /// The last bow damage computed before the int cast.
    /// </summary>
    private float bowDamagePool;

    /// <summary>
    /// Toggled by Water-tagged triggers; fishing works only while it is true.
    /// </summary>
    private bool inWater;
    
	/// <summary>
	/// Creates the profile before anything reads it and subscribes WeaponAction to the fire
	/// delegate. UpdateAllPlayerStats then calls UpdateTxtGold, which clears firstLoad.
	/// </summary>
	void Start () 
    {
        player = ScriptableObject.CreateInstance<PlayerProfile>();
        player.Init(1, 1, 1, 0, 1);
        
        playerAction += WeaponAction;
        UpdateAllPlayerStats();

        stats_positionNew = transform.position;
        stats_positionOld = transform.position;

        EnableWeapon(Weapon.ARM);
        // SetWeapon also activates ARM's Animator layer and copies its reach and force, which
        // EnableWeapon alone does not.
        SetWeapon(Weapon.ARM);
        m_Capsule = GetComponent<CapsuleCollider>();
        UpdatePlayerPanelStats();
	}
    /// <summary>
    /// Turning the overlay off before on makes a blink that is already showing restart; it hides
    /// again after 0.05 s.
    /// </summary>
    private IEnumerator BlinkHitScreen()
    {
        if (hitScreen.activeSelf)
        {
            hitScreen.SetActive(false);
        }
        hitScreen.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        hitScreen.SetActive(false);
    }

    /// <summary>
    /// Three gates in turn: remaining uses, cooldown, then energy. Only once energy is taken does
    /// it spend a use, fire along the camera's forward and start the cooldown. For example, with
    /// energy at 0.25 and a requirement of 0.1, two shots leave 0.05, and the button greys.
    /// </summary>
    public void Fire()
    {
        Debug.Log("Player Fire");
        WeaponObject curWeapon = GetCurrentWeaponObject();
        if (curWeapon.num > 0)
        {
            // Energy is taken only once the cooldown has finished.
            if (canFire)
            {
                if (MinusEnergyToFire())
                {
                    curWeapon.num--;
                    curWeapon.Fire(Camera.main.transform.forward);
                    // The string form of StartCoroutine passes reloardTime as the single argument.
                    StartCoroutine("Delay", curWeapon.reloardTime);
                }
            }
        }
    }

    /// <summary>
    /// Deducts nothing when energy is short. Equal counts as enough, so energy 0.1 against a
    /// requirement of 0.1 leaves 0.
    /// </summary>
    private bool MinusEnergyToFire()
    {
        WeaponObject curWeapon = GetCurrentWeaponObject();
        if (curWeapon == null)
        {
            return false;
        }
        if(player.energy >= curWeapon.requiredEnergy)
        {
            player.energy -= curWeapon.requiredEnergy;
            return true;
        }
        return false;

    }

    /// <summary>
    /// Fills the button to 1, then counts down. With a time of 1.0, half a second in, the fill is
    /// 0.5. The loop exits once the remainder drops below zero, and then both flags are reset.
    /// </summary>
    IEnumerator Delay(float time)
    {
        weaponFillImg.fillAmount = 1.0f;
        curWeaponDelay = time;

        canFire = false;
        fireCooldown = true;
        while (curWeaponDelay >= 0.0f)
        {
            curWeaponDelay -= Time.deltaTime;
            weaponFillImg.fillAmount = Mathf.Clamp01(curWeaponDelay / time);
            yield return new WaitForFixedUpdate();
        }
        canFire = true;
        fireCooldown = false;
    }

    /// <summary>
    /// Linear search returning the first match, or null when no entry has the current type.
    /// </summary>
    public WeaponObject GetCurrentWeaponObject()
    {
        foreach (WeaponObject wo in weapons)
        {
            if(wo.weaponType == currentWeapon)
            {
                return wo;
            }
        }
        return null;
    }

    public void SetDefaultWeapon()
    {
        SetWeapon(Weapon.ARM);
    }

    /// <summary>
    /// Order matters: the old weapon's layer is deactivated while currentWeapon still names it, and
    /// only then is the type switched. The inventory weapon icon is hidden for ARM and shows the
    /// sprite otherwise.
    /// </summary>
    public void SetWeapon(Weapon weapon)
    {
        WeaponObject wo = GetCurrentWeaponObject();
        if(wo != null)
        {
            wo.DeactivateWeaponLayer();
        }
        currentWeapon = weapon;
        EnableWeapon(currentWeapon);
        Debug.LogWarning("SELECT WEAPON: " + currentWeapon.ToString());

        wo = GetCurrentWeaponObject();
        wo.ActivateWeaponLayer();
        
        if(wo != null)
        {
            actionDistance = wo.damageDistance;
            weaponForce = wo.weaponForce;
        }


        if (wo.weaponType == Weapon.ARM)
        {
            InventoryController.Instance.weaponImg.enabled = false;
        }
        else
        {
            InventoryController.Instance.weaponImg.enabled = true;
            InventoryController.Instance.weaponImg.sprite = wo.sprite;
        }
        GameManager.Instance.btnAction.sprite = wo.sprite;
        
    }

    private void EnableWeapon(Weapon weaponType)
    {
        foreach (WeaponObject wo in weapons)
        {
            wo.SetActive(wo.weaponType == weaponType);
        }
    }

    /// <summary>
    /// Enters build mode for a resource item by creating a preview and routing the fire button to
    /// Build. If a prefab field on the item is null, the previous item's prefab stays in place.
    /// </summary>
    public void SetBuildMode(ResourceItem resItem)
    {
        // A delegate holding only Build equals Build, and that is the delegate's state during
        // build mode because WeaponAction is removed.
        if (playerAction != Build)
        {
            build_resItem = resItem;
            if (resItem.prefabBuildMode != null)
            {
                build_prefab = resItem.prefabBuildMode;
            }

            if (resItem.prefab != null)
            {
                build_prefabPut = resItem.prefab;
            }

            build_tmp = Instantiate(build_prefab);
            beforBuild = currentWeapon;
            // Adding Build and removing WeaponAction leaves only Build, so Fire1 now places the
            // object instead of attacking.
            playerAction += Build;
            playerAction -= WeaponAction;
        }
        else
        {
            Debug.Log("svtrnut bild");
            // resetBuild puts the hand back, so the weapon remembered by the first preview is kept.
            Weapon weapon = beforBuild;
            resetBuild();
            build_resItem = resItem;
            if (resItem.prefabBuildMode != null)
            {
                build_prefab = resItem.prefabBuildMode;
            }

            if (resItem.prefab != null)
            {
                build_prefabPut = resItem.prefab;
            }

            build_tmp = Instantiate(build_prefab);
            beforBuild = weapon;
            playerAction += Build;
            playerAction -= WeaponAction;
        }
        Debug.Log(123);

        // Shows the current weapon's sprite with the icon enabled, even for ARM, unlike SetWeapon.
        var w = GetCurrentWeaponObject();
        GameManager.Instance.btnAction.sprite = w.sprite;
        InventoryController.Instance.weaponImg.enabled = true;
        InventoryController.Instance.weaponImg.sprite = w.sprite;
    }

    /// <summary>
    /// Acts only in build mode: it destroys the preview, restores WeaponAction and returns to the
    /// bare hand.
    /// </summary>
    public void resetBuild()
    {
        if (playerAction == Build)
        {
            Destroy(build_tmp);
            playerAction -= Build;
            playerAction += WeaponAction;
            SetWeapon(Weapon.ARM);
        }
    }
    /// <summary>
    /// Runs on even frame counts only. Placement starts allowed, but the bed, table and floor types
    /// listed here are blocked unless the ray within 7 units hits Ground or Res. Other types can
    /// also sit at the end of the 7-unit ray in the air.
    /// </summary>
    private void UpdateBuild()
    {
        if (Time.frameCount % 2 == 0)
        {
            if (build_tmp != null)
            {
                GameManager.Instance.btnAction.sprite = GameManager.Instance.btnCraft;
                isCanBuild = true;

                if (build_resItem.resType == ResType.BED_01 || build_resItem.resType == ResType.TABLE_29 || build_resItem.resType == ResType.MEDIUM_TABLE_19 || build_resItem.resType == ResType.SMALL_TABLE_24 || build_resItem.resType == ResType.FLOOR_12)// bed or table
                {
                    isCanBuild = false;
                }

                Vector3 target = Camera.main.transform.position + (Camera.main.transform.forward * 7);
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 7))
                {
                    if (hit.collider.tag == "Ground" || hit.collider.tag == "Res")
                    {
                        isCanBuild = true;
                        target = hit.point;
                    }
                }

                // Faces the preview back toward the player and rounds its yaw down to a multiple
                // of 45° by integer division: 100° gives 100 / 45 = 2, so 90°, and 359.9° gives
                // 315°.
                Quaternion rotation = Quaternion.LookRotation(transform.position - target);
                build_tmp.transform.position = target;
                int angle = (int)rotation.eulerAngles.y / 45 * 45;
                build_tmp.transform.rotation = Quaternion.Euler(0, angle, 0);
            }
        }
    }

    /// <summary>
    /// Does nothing unless UpdateBuild allowed the spot; otherwise it places the real prefab at the
    /// preview's position and rotation, then leaves build mode.
    /// </summary>
    private void Build()
    {
        if (isCanBuild)
        {
            Instantiate(build_prefabPut, build_tmp.transform.position, build_tmp.transform.rotation);
            GameManager.Instance.sndCraft.Play();

            Destroy(build_tmp);
            build_tmp = null;

            playerAction -= Build;
            playerAction += WeaponAction;

            // minus resource
            int deletItemIndex = -1;
            foreach (Item i in InventoryController.Instance.playerItems)
            {
                if (i.resType == build_resItem.resType)
                {
                    i.amount--;
                    if (i.amount <= 0)
                    {
                        deletItemIndex = InventoryController.Instance.playerItems.IndexOf(i);
                    }
                }
            }
            if (deletItemIndex != -1)
            {
                InventoryController.Instance.playerItems.RemoveAt(deletItemIndex);
            }
            InventoryController.Instance.InitInventory();

            
            Debug.Log(32334);
            // Returns to the weapon held before the build started.
            SetWeapon(beforBuild);

            var w = GetCurrentWeaponObject();
            GameManager.Instance.btnAction.sprite = w.sprite;
            InventoryController.Instance.weaponImg.enabled = true;
            InventoryController.Instance.weaponImg.sprite = w.sprite;
            
        }
    }

    /// <summary>
    /// Unlike resetBuild, this doesn't check build mode first, and it returns to beforBuild instead
    /// of ARM.
    /// </summary>
    private void CancelBuild()
    {
        Destroy(build_tmp);
        playerAction -= Build;
        playerAction += WeaponAction;
        SetWeapon(beforBuild);
    }

    #region Player Panel Stats
    void UpdateAllPlayerStats()
    {
        UpdateTxtGold();
        UpdateBarHP();
        UpdateBarEnergy();
        UpdateBarFood();
    }

    /// <summary>
    /// Fractions show as truncated percents, so 0.756 becomes "75%". Survived shows statTimerH
    /// truncated and taken modulo 24: 50.7 gives 2 hours.
    /// </summary>
    public void UpdatePlayerPanelStats()
    {
        txtStat_hp.text = ((int)(player.hp * 100) ).ToString() + "%";
        txtStat_energy.text = ((int)(player.energy * 100)).ToString() + "%";
        txtStat_food.text = ((int)(player.food * 100)).ToString() + "%";
        txtStat_xp.text = player.xp.ToString();
        txtStat_gold.text = player.gold.ToString();

        txtStat_survived.text = ((int)player.statTimerH % 24).ToString() + " hours";
        txtStat_animalskilled.text = player.statKilled.ToString();
        txtStat_crafteditems.text = player.statCraftedItems.ToString();
        txtStat_walked.text = ((int)player.statWalked ).ToString() + " m";
        txtStat_treescut.text = player.statTreesCut.ToString();
        txtStat_oreminedd.text = player.statOreMined.ToString();


    }
    #endregion

    /// <summary>
    /// Walks the digits from the right and adds a comma before each digit whose position from the
    /// right is a multiple of three, unless it is the leading digit: 1234567 becomes "1,234,567".
    /// XP is gold / 500 with integer division, so 1499 gold gives 2. After the first call, a change
    /// in XP text shows the level-up screen.
    /// </summary>
    public void UpdateTxtGold()
    {
        string goldText = string.Empty;
        string digits = player.gold.ToString();
        for (int i = digits.Length - 1; i > -1; i--)
        {
            if ((digits.Length - i) % 3 == 0 && i > 0)
            {
                goldText = "," + digits[i] + goldText;
            }
            else
            {
                goldText = digits[i] + goldText;
            }
        }
        // Shakes only when the displayed text changes and no shake is already running.
        if (txtGold.text != goldText && !_txtGoldIsShaked)
        {
            StartCoroutine("TxtGoldShake");
        }

        txtGold.text = goldText;

        string xpText = txtXP.text;
        player.xp = player.gold/500;
        txtXP.text = player.xp.ToString();
        if (!firstLoad)
        {
            if (xpText != txtXP.text)
            {
                GameManager.Instance.ShowLvlUpScreen();
            }
        }
        else
        {
            firstLoad = false;
        }
    }

    /// <summary>
    /// t advances 7 per second, so the shake lasts about 1/7 s. It scales the text's parent and
    /// ends at scale 1.
    /// </summary>
    private IEnumerator TxtGoldShake()
    {
        _txtGoldIsShaked = true;
        float speed = 7f;
        txtGold.transform.parent.localScale = Vector3.one;
        float t = 0f;
        while (t <= 1f)
        {
            txtGold.transform.parent.localScale = Vector3.one * GoldShakeCurve.Evaluate(t);
            yield return null;
            t += Time.deltaTime * speed;
        }
        txtGold.transform.parent.localScale = Vector3.one;
        _txtGoldIsShaked = false;
    }

    /// <summary>
    /// Same timing as the gold shake, but applied to the HP bar's parent with the gold curve.
    /// </summary>
    private IEnumerator TxtHPShake()
    {
        _txtHPIsShaked = true;
        float speed = 7f;
        barHP.transform.parent.localScale = Vector3.one;
        float t = 0f;
        while (t <= 1f)
        {
            barHP.transform.parent.localScale = Vector3.one * GoldShakeCurve.Evaluate(t);
            yield return null;
            t += Time.deltaTime * speed;
        }
        barHP.transform.parent.localScale = Vector3.one;
        _txtHPIsShaked = false;
    }

    /// <summary>
    /// UpdateGUI calls this every 20 frames, so any change in hp since the last call triggers a
    /// shake. The heartbeat stops above half health, matching Damage, which starts it below 0.5.
    /// </summary>
    public void UpdateBarHP()
    {
        if (barHP.fillAmount != player.hp)
        {
            StartCoroutine(TxtHPShake());
        }
        barHP.fillAmount = player.hp;

        if (player.hp > 0.5f && GameManager.Instance.sndHeartbeat.isPlaying)
        {
            GameManager.Instance.sndHeartbeat.Stop();
        }
    }

    private void UpdateBarEnergy()
    {
        barEnergy.fillAmount = player.energy;
    }

    private void UpdateBarFood()
    {
        barFood.fillAmount = player.food;
    }

	/// <summary>
	/// Input is handled before ChangePlayerStats, so this frame's jump or run cost is applied
	/// before this frame's recovery or drain.
	/// </summary>
	void Update () 
    {
        // calc time
        StatsUpdate();

        CheckUnderWaterState();

        PlayerControl();
        ChangePlayerStats();
        UpdateBuild();

        UpdateRunButton();
        UpdateJumpButton();
        UpdateActionButton();
    }
    /// <summary>
    /// Outside build mode and outside the cooldown, the tint follows whether energy covers the
    /// weapon's requirement. It changes only when the state flips, because Enable and Disable also
    /// set canFire, which gates firing. In build mode, the button is always enabled.
    /// </summary>
    private void UpdateActionButton()
    {
        if (playerAction != Build)
        {
            if (!fireCooldown)
            {
                var wo = GetCurrentWeaponObject();
                if (wo != null)
                {
                    if (player.energy < wo.requiredEnergy)
                    {
                        if (canFire)
                        {
                            DisableFireButton();
                        }
                    }
                    else
                    {
                        if (!canFire)
                        {
                            EnableFireButton();
                        }
                    }
                }
            }
        }
        else
        {
            if (!canFire)
            {
                EnableFireButton();
            }
        }
    }
    /// <summary>
    /// Same pattern for jumping, using minEnergyToJump, and skipped during the jump cooldown.
    /// </summary>
    private void UpdateJumpButton()
    {
        if (!JumpCooldown)
        {
            if (player.energy < minEnergyToJump)
            {
                if (canJump)
                {
                    DisableJumpButton();
                }
            }
            else
            {
                if (!canJump)
                {
                    EnableJumpButton();
                }
            }
        }
    }

    /// <summary>
    /// Same pattern for running, using minEnergyToRun, and skipped during the run cooldown.
    /// </summary>
    private void UpdateRunButton()
    {
        if (!runCooldown)
        {
            if (player.energy < minEnergyToRun)
            {
                if (canRun)
                {
                    DisableRunButton();
                }
            }
            else
            {
                if (!canRun)
                {
                    EnableRunButton();
                }
            }
        }
    }

    /// <summary>
    /// Survived time grows by daySpeed per second. Walked distance drops the vertical component so
    /// jumps and falls don't count: a step of (3, 1, 4) adds 5 m.
    /// </summary>
    private void StatsUpdate()
    {
        // time
        player.statTimerH += weatherController.daySpeed * Time.deltaTime;

        // distance walked
        stats_positionOld = stats_positionNew;
        stats_positionNew = transform.position;
        Vector3 v = stats_positionNew - stats_positionOld;
        v.y = 0;
        player.statWalked += v.magnitude;
    }

    private void ChangePlayerStats()
    {
        // A squared speed below 0.1 means a speed under about 0.32. Standing still regains
        // recoverySpeed per second while energy is below 1; moving drains 0.005 per second,
        // clamped at 0.
        if (rfpController.Velocity.sqrMagnitude < 0.1f)
        {
            if (player.energy < 1.0f)
            {
                player.energy += Time.deltaTime * recoverySpeed;
            }
        }
        else
        {
            player.energy -= (Time.deltaTime * 0.005f);
            if (player.energy < 0)
            {
                player.energy = 0;
            }
        }
        // Every two seconds, food drops by hungerSpeed while it is above zero. Once it is empty,
        // it is set to 0 and hungerSpeed / 2 is dealt as damage, so a hungerSpeed of 0.01 costs
        // 0.005 hp per tick.
        _hungerTimer += Time.deltaTime;
        if (_hungerTimer > 2)
        {
            _hungerTimer = 0;
            if (player.food > 0)
            {
                player.food -= hungerSpeed;
            }
            else
            {
                player.food = 0;
                Damage(hungerSpeed / 2);
            }
            UpdateBarFood();
        }
    }

    /// <summary>
    /// Fire1 calls whichever action the delegate holds. A jump needs the button enabled, ground
    /// contact and energy strictly above the cost; it takes that cost and leaves the jump itself to
    /// the controller through m_Jump.
    /// </summary>
    private void PlayerControl()
    {
        if (CrossPlatformInputManager.GetButtonDown("Fire1"))
        {
            Debug.Log("fire1 - 1");
            if (playerAction != null)
            {
                playerAction();
            }
        }

        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            Debug.Log(canJump);
            if (canJump && IsOnGround() && player.energy > minEnergyToJump)
            {
                Debug.Log("jump button");
                StartCoroutine("Jump");

                GameManager.Instance.sndJump.Play();
                player.energy -= minEnergyToJump;

                RFPCscr.m_Jump = true;
            }
        }

        if (CrossPlatformInputManager.GetButtonDown("Shift"))
        {
            if (canRun)
            {
                StartCoroutine("Run");
                // A run spends half of the current energy and sends that half as stamina: energy
                // 0.8 gives 0.4 to SetRun and leaves 0.4.
                float stamina = player.energy / 2;
                player.energy -= player.energy / 2;
                if (player.energy < 0)
                {
                    player.energy = 0;
                }
                gameObject.SendMessage("SetRun", stamina);
            }
        }

        UpdateGUI();
    }

    /// <summary>
    /// t falls by a third per second, so the cooldown lasts 3 s with the fill showing the time
    /// left; afterwards the button is usable and untinted.
    /// </summary>
    IEnumerator Jump()
    {
        btnJump.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);

        btnJump.enabled = true;
        DisableJumpButton();
        JumpCooldown = true;
        float t = 1;
        while (t > 0)
        {
            btnJump.fillAmount = t;
            yield return null;
            t -= Time.deltaTime/3;
        }
        JumpCooldown = false;
        canJump = true;
        btnJump.enabled = false;
        btnJump.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Same 3 s cooldown for running; the flags are set here as well, so the button stays off until
    /// the coroutine ends.
    /// </summary>
    IEnumerator Run()
    {
        btnRun.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);

        btnRun.enabled = true;
        DisableRunButton();
        canRun = false;
        runCooldown = true;
        float t = 1;
        while (t > 0)
        {
            btnRun.fillAmount = t;
            yield return null;
            t -= Time.deltaTime / 3;
        }
        runCooldown = false;
        canRun = true;
        btnRun.enabled = false;
        btnRun.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }


    void DisableRunButton()
    {
        btnRun.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        canRun = false;
    }
    void EnableRunButton()
    {
        btnRun.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        canRun = true;
    }

    void DisableJumpButton()
    {
        btnJump.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        canJump = false;
    }
    void EnableJumpButton()
    {
        btnJump.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        canJump = true;
    }

    /// <summary>
    /// Greys both the fill's parent and the GameManager action button, and closes the fire gate.
    /// </summary>
    void DisableFireButton()
    {
        weaponFillImg.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        GameManager.Instance.btnAction.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        canFire = false;
    }
    void EnableFireButton()
    {
        Debug.Log(1111);
        weaponFillImg.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        GameManager.Instance.btnAction.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        canFire = true;
    }

    /// <summary>
    /// Object info refreshes about every 0.9 s, and the three bars every 20th frame.
    /// </summary>
    private void UpdateGUI()
    {
        updateGUITimer += Time.deltaTime;
        if (updateGUITimer > 0.9f)
        {
            updateGUITimer = 0;
            CheckItemInfo();
        }

        if (Time.frameCount % 20 == 0)
        {
            UpdateBarHP();
            UpdateBarEnergy();
            UpdateBarFood();
        }


    }

    /// <summary>
    /// The bow uses a fixed 2-unit ray because its reach is its shooting range. The float cast
    /// keeps the remaining fraction from being integer division: 3 / 10 gives 0.3.
    /// </summary>
    private void CheckItemInfo()
    {
        WeaponObject wo = GetCurrentWeaponObject();
        if (wo.weaponType != Weapon.BOW)
        {
            Res resource = ResourceManager.Instance.GetResFromRay(wo.damageDistance);
            if (resource != null)
            {
                GameManager.Instance.SetObjectInfoGUI(ResourceManager.Instance.GetResourceName(resource.resType), (float)resource.useCountToDestroy / resource.useCountMax);
            }
            else
            {
                GameManager.Instance.HideObjectInfoGUI();
            } 
        }
        else
        {
            Res resource = ResourceManager.Instance.GetResFromRay(2f);
            if (resource != null)
            {
                GameManager.Instance.SetObjectInfoGUI(ResourceManager.Instance.GetResourceName(resource.resType), (float)resource.useCountToDestroy / resource.useCountMax);
            }
            else
            {
                GameManager.Instance.HideObjectInfoGUI();
            } 
        }   
    }

    /// <summary>
    /// The fishing pole works only in water, and the bow gathers nothing. Other weapons pass their
    /// reach, damages and force to ResourceManager and add the returned item.
    /// </summary>
    public void GetResource()
    {
        WeaponObject wo = GetCurrentWeaponObject();

        if (currentWeapon == Weapon.FISHPOLE)
        {
            if (!inWater)
            {
                MsgManager.Instance.AddMsg("NO WATER...");
            }
            else
            {
                StartCoroutine(Fishing());
            }
        }
        else
        {
            if (currentWeapon != Weapon.BOW)
            {
                InventoryController.Instance.AddItem(ResourceManager.Instance.GetItemFromRay(actionDistance, wo.stoneDamage, wo.treeDamage, weaponForce));
                updateGUITimer = 1;//to immediately update
            }
        }
    }

    private IEnumerator Fishing()
    {
        yield return new WaitForSeconds(1.5f);
        // The integer Random.Range excludes the upper bound, so this is 0 or 1, giving either one
        // fish or bad luck.
        int count = Random.Range(0, 2);
        if (count > 0)
        {
            GameManager.Instance.sndFX.Play();
            InventoryController.Instance.AddItem(new Item(ResType.FISH_09, count));
        }
        else
        {
            MsgManager.Instance.AddMsg("BAD LUCK");
        }
    }
    
    private void WeaponAction()
    {
        WeaponObject wo = GetCurrentWeaponObject();
        if (wo != null)
        {
            if (wo.canFire)
            {
                Fire();
            }
        }
    }

    /// <summary>
    /// Bow damage falls with distance as (reach − hit / 2) / reach × force. With reach 20, a hit at
    /// 10 and force 10, that is 15 / 20 × 10 = 7.5, cast to 7. Point blank gives full force, and
    /// maximum reach gives half. Melee damages only the first animal collider inside a 0.7-radius
    /// sphere centred reach units ahead of the camera.
    /// </summary>
    public void WeaponDamageRayHit()
    {
        WeaponObject wo = GetCurrentWeaponObject();
        if (wo.weaponType == Weapon.BOW)
        {
            RaycastHit hit;
            if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, actionDistance))
            {
                if (hit.collider.tag == "Animal")
                {
                    Bot bot = hit.transform.GetComponent<Bot>();
                    if (bot != null)
                    {
                        bowDamagePool = ((actionDistance - hit.distance / 2) / actionDistance) * weaponForce;
                        bot.Damage((int)bowDamagePool);
                        Debug.Log(((actionDistance - hit.distance / 2) / actionDistance) * weaponForce);
                    }
                }
            }
        }
        else
        {
            hitResult = Physics.OverlapSphere(playerCamera.transform.forward.normalized * actionDistance + playerCamera.transform.position, 0.7f, animalLayer);
            if (hitResult != null)
            {
                if (hitResult.Length > 0)
                {
                    Debug.Log("Hit");
                    Bot bot = hitResult[0].GetComponent<Bot>();
                    Debug.Log(bot);
                    if (bot != null)
                    {
                        bot.Damage(weaponForce);
                    }
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        WeaponObject wo = GetCurrentWeaponObject();
        if (wo != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere( playerCamera.transform.forward * actionDistance +  playerCamera.transform.position, 1f);
        }
        
    }

    private void CheckUnderWaterState()
    {
    }

    /// <summary>
    /// Tells components on this GameObject through SendMessage so footstep sounds change in water.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Water"))
        {
            inWater = true;
            gameObject.SendMessage("ChangeStepSound", inWater);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Water"))
        {
            inWater = false;
            gameObject.SendMessage("ChangeStepSound", inWater);
        }
    }

    public void SetUnderWaterEnv(bool isUnderWater)
    {
        if (GameManager.Instance.waterPlaneReflective == null || GameManager.Instance.waterPlaneUnderWater == null)
        {
            return;
        }
        
    }
    
    /// <summary>
    /// Goes through UpdateTxtGold, which also recomputes XP and may show the level-up screen.
    /// </summary>
    public void AddGold(int addedGold)
    {
        player.gold += addedGold;
        MsgManager.Instance.AddMsg("+" + addedGold.ToString() + " GOLD");
        GameManager.Instance.playerController.UpdateTxtGold();
        GameManager.Instance.sndGetCoins.Play();
    }

    /// <summary>
    /// Health below half starts the heartbeat and at or above half stops it: 0.6 minus 0.2 leaves
    /// 0.4, which starts it. At zero or below, health is clamped to 0 and the player dies. The bar
    /// and the hit sound update in every case.
    /// </summary>
    public void Damage(float damage)
    {
        StartCoroutine(BlinkHitScreen());
        
        player.hp -= damage;
        if (player.hp < 0.5f)
        {
            if (!GameManager.Instance.sndHeartbeat.isPlaying)
            {
                GameManager.Instance.sndHeartbeat.Play();
            }
        }
        else
        {
            if (GameManager.Instance.sndHeartbeat.isPlaying)
            {
                GameManager.Instance.sndHeartbeat.Stop();
            }
        }

        if (player.hp <= 0)
        {
            player.hp = 0;
            GameManager.Instance.sndHeartbeat.Stop();
            GameManager.Instance.PlayerDie();
        }
        UpdateBarHP();
        GameManager.Instance.sndHit.Play();
    }

    private bool IsOnGround()
    {
        RaycastHit hitInfo;
        // Casts the capsule-radius sphere down from the centre for half the height minus the
        // radius plus 0.1, so it reaches 0.1 below the capsule's bottom: height 2 and radius 0.5
        // give 0.6. Trigger colliders are ignored.
        if (Physics.SphereCast(transform.position, m_Capsule.radius, Vector3.down, out hitInfo,
                               (m_Capsule.height/2f) - m_Capsule.radius + 0.1f, Physics.AllLayers, QueryTriggerInteraction.Ignore))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
