/*
 * Builds the "game" scene in code: the canvases, the GameManager hub, the inventory and item-info
 * panels, the player with weapons and stat UI, a world made of boxes, resources, a boat, two kinds
 * of animal controllers and some ambient objects. Game creates everything. Each small helper (W,
 * Bar, Cooldown, BotPrefab, BotSMPrefab, Place) returns one configured piece, which Game then
 * stores in GameManager, PlayerController or a bot controller. Many steps depend on order: a panel
 * is filled while it is active and hidden afterwards, and an array index such as the bow's or the
 * goat's is used further down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Packs one weapon's stats into a WeaponObject. The hand model is an empty object under
        /// the camera at (0.3, -0.3, 0.5), and both the sprite and the model are named after
        /// animFire, which Game also uses as the weapon's animator layer name. The reload value
        /// goes into both delay and reloardTime, so the two start equal. For example, the axe gets
        /// stoneDamage 1 and treeDamage 2, and the pick gets the reverse.
        /// </summary>
        static PlayerController.WeaponObject W(PlayerController.Weapon type, string animFire, int stone, int tree, float distance, int force, float reload, float energy, Transform cam)
        {
            return new PlayerController.WeaponObject
            {
                sprite = Kit.Sprite(animFire), weaponType = type, model = Kit.Obj(animFire + " Model", cam, new Vector3(0.3f, -0.3f, 0.5f)),
                stoneDamage = stone, treeDamage = tree, damageDistance = distance, weaponForce = force, animFire = animFire,
                delay = reload, reloardTime = reload, requiredEnergy = energy
            };
        }

        // A bar whose parent shakes it.
        static Image Bar(string name, Transform canvas)
        {
            // Two images are made: an outer one named after the bar and an inner "<name> Bar"
            // child. Only the inner one is returned, so the caller reaches the outer image through
            // transform.parent. For "HP", the result is "HP Bar" under "HP".
            return Kit.Img(name + " Bar", Kit.Img(name, canvas).transform);
        }

        /// <summary>
        /// Makes a control as a plain Image (no Button component is added here) with a child fill
        /// image "&lt;button&gt; Cooldown" that starts disabled. The fill is returned, and its
        /// parent is the control itself.
        /// </summary>
        static Image Cooldown(string button, Transform canvas)
        {
            Image fill = Kit.Img(button + " Cooldown", Kit.Img(button, canvas).transform);
            fill.enabled = false;
            return fill;
        }

        /// <summary>
        /// Builds one animal template for BotController. It is a 1 x 1 x 1.5 box tagged "Animal" on
        /// the Animal layer, with a Rigidbody, an AudioSource and a configured Bot. It is then
        /// marked as a prefab so Place can clone it. Each call makes its own template, while all
        /// templates share the health-bar prefab passed in.
        /// </summary>
        static GameObject BotPrefab(string name, bool aggressive, GameObject bar)
        {
            GameObject go = Kit.Prefab(Kit.Box(name, null, Vector3.zero, new Vector3(1, 1, 1.5f), "Animal", Kit.Animal));
            go.AddComponent<Rigidbody>();
            go.AddComponent<AudioSource>();
            Kit.Add<Bot>(go, b =>
            {
                b.healthBarPrefab = bar;
                // Health Point sits 1 unit above the box centre and Ray Point 0.2 above it. Ray
                // Point is yawed 180 degrees, so its forward axis faces the box's local -Z.
                b.healthPoint = Kit.Obj("Health Point", go.transform, new Vector3(0, 1, 0)).transform;
                b.rayPoint = Kit.Obj("Ray Point", go.transform, new Vector3(0, 0.2f, 0)).transform;
                b.rayPoint.localRotation = Quaternion.Euler(0, 180, 0);
                b.anim = go.AddComponent<Animator>();
                // Each bot of this kind carries two MEAT_18 items.
                b.items = new[] { new Item(ResType.MEAT_18, 2) };
                b.isAgressive = aggressive;
                b.damageMax = 0.2f;
                b.damageRadius = 3;
                b.reverseDir = -1;
                // This mask resolves only once layer 11 carries the name "Player", which
                // Kit.Layers sets.
                b.playerLayer = LayerMask.GetMask("Player");
                // The idle clip is named after the animal, for example "Boar idle".
                b.sndIdle = Kit.Clip(name + " idle");
            });
            return go;
        }

        /// <summary>
        /// Builds an animal template for BotSMController. Unlike BotPrefab, its tuning lives in a
        /// BotProfile ScriptableObject handed to BotSM as defaultProfile. The two "[slot]" children
        /// sit one unit above and one unit ahead of the centre. The gold amount passed in goes into
        /// the profile: Game passes 150 for "Wolf" and 80 for "Deer".
        /// </summary>
        static GameObject BotSMPrefab(string name, bool aggressive, int gold)
        {
            GameObject go = Kit.Prefab(Kit.Box(name, null, Vector3.zero, new Vector3(1, 1, 1.5f), "Animal", Kit.Animal));
            go.AddComponent<Rigidbody>();
            Kit.Obj("[slot] Health Point", go.transform, new Vector3(0, 1, 0));
            Kit.Obj("[slot] Attack Point", go.transform, new Vector3(0, 0, 1));
            Kit.Obj("Model", go.transform).AddComponent<Animator>();
            // A new profile is created per call, so no two templates share one.
            BotProfile profile = ScriptableObject.CreateInstance<BotProfile>();
            profile.Name = name;
            profile.isAggresive = aggressive;
            profile.goldAmount = gold;
            profile.groundLayers = LayerMask.GetMask("Ground");
            profile.items = new[] { new Item(ResType.MEAT_18, 3) };
            // Attacks reach 1.5 units, the damage bounds are 0.05 and 0.15, and only objects on
            // the Player layer are attack targets.
            profile.botParams = new BotParams
            {
                attackDistance = 1.5f, healt = 20, moveSpeed = 3, turnSpeed = 5, attackDelayTime = 1, maxDamage = 0.15f, minDamage = 0.05f,
                attackLayers = LayerMask.GetMask("Player")
            };
            // BotSM exists before the Body child is made, so HideInvisable can be handed the
            // reference in its callback.
            BotSM bot = Kit.Add<BotSM>(go, b => b.defaultProfile = profile);
            GameObject body = Kit.Obj("Body", go.transform);
            body.AddComponent<MeshRenderer>();
            // The renderer and HideInvisable sit on the Body child, with botScript pointing back
            // to the root's BotSM.
            Kit.Add<HideInvisable>(body, h => h.botScript = bot);
            return go;
        }

        /// <summary>
        /// Clones a template at a world position, turned yaw degrees about the vertical axis.
        /// </summary>
        static GameObject Place(GameObject prefab, Vector3 position, float yaw)
        {
            return (GameObject)Object.Instantiate(prefab, position, Quaternion.Euler(0, yaw, 0));
        }

        /// <summary>
        /// Creates the whole scene in one pass, and later steps read earlier results. Hub must
        /// create the GameManager before any gm field is set. Resources must produce rm.slots
        /// before panelSlots is taken from it. The player must exist before the bot controllers
        /// store its transform.
        /// </summary>
        static void Game()
        {
            Canvas game = Kit.Canvas("Game Canvas");
            Canvas controls = Kit.Canvas("Controllers Canvas");
            // No reference to the bot canvas is kept here.
            Kit.Canvas("Bot Canvas");
            Transform ui = game.transform;
            GameManager gm = Hub(ui);
            gm.canvasGame = game;
            gm.canvasControllers = controls;

            MsgManager msg = Kit.Add<MsgManager>(Kit.Obj("MsgManager"));
            // MsgManager gets four labels, "Msg 0" to "Msg 3", placed directly under the game
            // canvas.
            msg.msgText = new Text[4];
            for (int i = 0; i < msg.msgText.Length; i++)
                msg.msgText[i] = Kit.Label("Msg " + i, ui);

            ResourceManager rm = Resources(ui);
            // panelSlots is the parent of the first resource slot, so rm.slots must have at least
            // one entry or this indexing throws.
            gm.panelSlots = rm.slots[0].transform.parent.gameObject;

            GameObject invPanel = Kit.Ui("Inventory Panel", ui);
            InventoryController inv = Kit.Add<InventoryController>(Kit.Obj("InventoryController"));
            // The inventory grid has 12 cells.
            inv.itemsGUI = new Image[12];
            for (int i = 0; i < inv.itemsGUI.Length; i++)
            {
                // Each cell is a Button whose Image is stored, with children Image, Text, Num and
                // NumImg created in that order. InventoryCell records the cell's position, so cell
                // 5 has itemInventoryIndex 5 and sits at itemsGUI[5].
                Image cell = Kit.Btn("Cell " + i, invPanel.transform).GetComponent<Image>();
                Kit.Img("Image", cell.transform);
                Kit.Label("Text", cell.transform);
                Kit.Label("Num", cell.transform);
                Kit.Img("NumImg", cell.transform);
                cell.gameObject.AddComponent<InventoryCell>().itemInventoryIndex = i;
                inv.itemsGUI[i] = cell;
            }
            inv.weaponImg = Kit.Img("Weapon Image", ui);
            // The panel is built while active and hidden here. The Inventory button's listeners
            // run in the order they were added, so the panel is shown first and then InitInventory
            // is called.
            invPanel.SetActive(false);
            Kit.Btn("Inventory", ui, () => invPanel.SetActive(true), inv.InitInventory);
            Kit.Btn("Close Inventory", invPanel.transform, () => invPanel.SetActive(false));

            GameObject info = Kit.Ui("Item Info", ui);
            // The panel's fields are set in the Kit.Add callback. The component instance must
            // exist before the Use, Remove and Close buttons below bind to its methods.
            ItemInfoPanel itemInfo = Kit.Add<ItemInfoPanel>(info, p =>
            {
                p.inventoryPanel = invPanel;
                p.itemIcon = Kit.Img("Item Icon", info.transform);
                p.itemTitle = Kit.Label("Item Title", info.transform);
                p.itemAmount = Kit.Label("Item Amount", info.transform);
                p.itemDescription = Kit.Label("Item Description", info.transform);
            });
            Kit.Btn("Use", info.transform, itemInfo.UseCurentItem);
            Kit.Btn("Remove", info.transform, itemInfo.RemoveCurentItem);
            Kit.Btn("Close Info", info.transform, itemInfo.CloseItemInfoPanel);
            info.SetActive(false);
            gm.itemInfoPanel = itemInfo;

            // Each sound effect is its own AudioSource on a child of "Sounds".
            Transform sounds = Kit.Obj("Sounds").transform;
            gm.sndFX = Kit.Sound("FX", sounds);
            gm.sndJump = Kit.Sound("Jump", sounds);
            gm.sndHeartbeat = Kit.Sound("Heartbeat", sounds);
            gm.sndHit = Kit.Sound("Hit", sounds);
            gm.sndGetCoins = Kit.Sound("Coins", sounds);
            gm.sndCraft = Kit.Sound("Craft", sounds);
            gm.sndEat = Kit.Sound("Eat", sounds);
            gm.sndCutTree = Kit.Sound("Cut Tree", sounds);
            gm.sndMine = Kit.Sound("Mine", sounds);
            gm.waterPlaneReflective = Kit.Obj("Water Reflective");
            gm.waterPlaneUnderWater = Kit.Obj("Water Under");
            // btnCraft holds a sprite named "Build", not a button object.
            gm.btnCraft = Kit.Sprite("Build");
            gm.craftProgress = Kit.Img("Craft Progress", ui);
            gm.craftProgress.gameObject.SetActive(false);
            // The use button lives on the controls canvas and starts hidden. GameManager keeps
            // both the Button and its GameObject.
            gm.useButton = Kit.Btn("Use Button", controls.transform);
            gm.useButtonObject = gm.useButton.gameObject;
            gm.useButtonObject.SetActive(false);
            // The death screen is created inactive through the last argument of Kit.Ui.
            gm.deathScreen = Kit.Ui("Death Screen", ui, false);
            Kit.Label("Death Text", gm.deathScreen.transform, "YOU DIED");
            // The level-up screen is built active, given OnEnableTrigger pointing at its text, and
            // switched off only after its close button is added.
            gm.lvlUpScreen = Kit.Ui("Level Up", ui);
            GameObject lvlText = Kit.Label("Level Up Text", gm.lvlUpScreen.transform, "LEVEL UP!").gameObject;
            Kit.Add<OnEnableTrigger>(gm.lvlUpScreen, t => t.targetObject = lvlText);
            Kit.Btn("Close Level Up", gm.lvlUpScreen.transform, () => gm.lvlUpScreen.SetActive(false));
            gm.lvlUpScreen.SetActive(false);

            // The player.
            GameObject p = Kit.Obj("Player", null, new Vector3(0, 11, 0));
            // The player spawns at y 11, one unit above the island surface at y 10, on layer 11.
            p.tag = "Player";
            p.layer = Kit.Player;
            PlayerController pc = Kit.Add<PlayerController>(p);
            gm.playerController = pc;
            // The camera sits 0.6 above the player's origin and is the one
            // RigidbodyFirstPersonController and every weapon model are attached to.
            Camera cam = Kit.MainCamera(p.transform, new Vector3(0, 0.6f, 0));
            RigidbodyFirstPersonController rfpc = Kit.Add<RigidbodyFirstPersonController>(p, c =>
            {
                c.cam = cam;
                c.stepSound = p.AddComponent<AudioSource>();
                c.groundStepClip = Kit.Clip("Steps");
                c.waterStepClip = Kit.Clip("Water Steps");
            });
            Kit.Add<AnimationEventSender>(p, a => a.pControl = pc);
            pc.anim = Kit.Add<Animator>(p);
            pc.playerCamera = cam;
            pc.rfpController = rfpc;
            // The same controller goes into both rfpController and RFPCscr.
            pc.RFPCscr = rfpc;
            // The array order fixes each index: 0 axe, 1 pick, 2 knife, 3 sword, 4 bow, 5 arm, 6
            // fishing pole. The arguments are stone, tree, distance, force, reload and energy. The
            // bow, for example, has no stone or tree damage, reach 20, force 10, reload 1 and
            // energy 0.05. The arrow is attached through index 4 further down, so that index must
            // stay the bow.
            pc.weapons = new[]
            {
                W(PlayerController.Weapon.AXE, "Axe", 1, 2, 2.5f, 2, 0.5f, 0.05f, cam.transform),
                W(PlayerController.Weapon.PICK, "Pick", 2, 1, 2.5f, 2, 0.5f, 0.05f, cam.transform),
                W(PlayerController.Weapon.KNIFE, "Knife", 1, 1, 2, 2, 0.3f, 0.03f, cam.transform),
                W(PlayerController.Weapon.SWORD, "Sword", 1, 1, 2.5f, 4, 0.5f, 0.05f, cam.transform),
                W(PlayerController.Weapon.BOW, "Bow", 0, 0, 20, 10, 1, 0.05f, cam.transform),
                W(PlayerController.Weapon.ARM, "Arm", 1, 1, 2, 1, 0.5f, 0.02f, cam.transform),
                W(PlayerController.Weapon.FISHPOLE, "FishPole", 0, 0, 3, 0, 2, 0.02f, cam.transform),
            };
            // Adds one animator layer per weapon, named by its animFire, for example "Axe".
            foreach (PlayerController.WeaponObject w in pc.weapons)
                pc.anim.AddLayer(w.animFire);
            pc.anim.AddEvent("Hit", "Bow", "AnimationInterect");
            // The arrow template flies at speed 20 with gravity 0.5 and leaves a trail.
            GameObject arrow = Kit.Prefab(Kit.Obj("Arrow"));
            Kit.Add<Arrow>(arrow, a => { a.speed = 20; a.gravity = 0.5f; });
            arrow.AddComponent<TrailRenderer>();
            // Index 4 is the BOW entry in the array above.
            pc.weapons[4].bullet = arrow;
            pc.hitScreen = Kit.Img("Hit Screen", ui).gameObject;
            pc.hitScreen.SetActive(false);
            // Cooldown returns the fill disabled. Only the Action Button's fill is enabled again
            // and emptied, while the Jump and Run fills stay disabled.
            pc.weaponFillImg = Cooldown("Action Button", controls.transform);
            pc.weaponFillImg.enabled = true;
            pc.weaponFillImg.fillAmount = 0;
            // The fill's parent is the Action Button image itself.
            gm.btnAction = pc.weaponFillImg.transform.parent.GetComponent<Image>();
            pc.btnJump = Cooldown("Jump Button", controls.transform);
            pc.btnRun = Cooldown("Run Button", controls.transform);
            // The gold label sits inside its own "Gold Panel".
            pc.txtGold = Kit.Label("Gold", Kit.Ui("Gold Panel", ui).transform);
            pc.txtXP = Kit.Label("Level", ui);
            // Each of these is the inner image of a Bar pair, for example "HP Bar" under "HP".
            pc.barHP = Bar("HP", ui);
            pc.barEnergy = Bar("Energy", ui);
            pc.barFood = Bar("Food", ui);
            pc.recoverySpeed = 0.02f;
            pc.hungerSpeed = 0.01f;
            // The curve starts at 1, rises to 1.3 at t = 0.5 and returns to 1 at t = 1.
            pc.GoldShakeCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1));
            pc.animalLayer = LayerMask.GetMask("Animal");
            GameObject weather = Kit.Obj("Weather");
            // The sun is a Light on a "Sun" child of the Weather object.
            pc.weatherController = Kit.Add<WeatherController>(weather, w => w.sun = Kit.Add<Light>(Kit.Obj("Sun", weather.transform)));

            // The player panel holds eleven stat labels and starts hidden. Its "Player Info"
            // button shows it first and then calls UpdatePlayerPanelStats.
            GameObject panel = Kit.Ui("Player Panel", ui);
            gm.panelPlayerInfo = panel;
            pc.txtStat_hp = Kit.Label("Stat HP", panel.transform);
            pc.txtStat_energy = Kit.Label("Stat Energy", panel.transform);
            pc.txtStat_food = Kit.Label("Stat Food", panel.transform);
            pc.txtStat_xp = Kit.Label("Stat Level", panel.transform);
            pc.txtStat_gold = Kit.Label("Stat Gold", panel.transform);
            pc.txtStat_survived = Kit.Label("Stat Survived", panel.transform);
            pc.txtStat_animalskilled = Kit.Label("Stat Killed", panel.transform);
            pc.txtStat_crafteditems = Kit.Label("Stat Crafted", panel.transform);
            pc.txtStat_walked = Kit.Label("Stat Walked", panel.transform);
            pc.txtStat_treescut = Kit.Label("Stat Trees", panel.transform);
            pc.txtStat_oreminedd = Kit.Label("Stat Ore", panel.transform);
            Kit.Btn("Close Player Info", panel.transform, () => panel.SetActive(false));
            panel.SetActive(false);
            Kit.Btn("Player Info", ui, () => panel.SetActive(true), pc.UpdatePlayerPanelStats);
            // The "Hand" button switches back through SetDefaultWeapon.
            Kit.Btn("Hand", ui, pc.SetDefaultWeapon);

            // The world: the island at height 10 with a mountain, the sea floor south of it.
            Kit.Box("Island Ground", null, new Vector3(0, 5, 95), new Vector3(200, 10, 210), "Ground", Kit.Ground);
            // Box sizes are full extents around the centre. The island spans x -100..100, y 0..10
            // and z -10..200. The mountain spans x 60..100, y 0..230 and z 40..100, so it rises
            // from the same base.
            Kit.Box("Mountain", null, new Vector3(80, 115, 70), new Vector3(40, 230, 60), "Ground", Kit.Ground);
            // The sea floor spans y -12..-2 and z -210..-10, meeting the island's southern edge at
            // z -10. It keeps the default tag and layer 0, not Ground.
            Kit.Box("Sea Floor", null, new Vector3(0, -7, -110), new Vector3(400, 10, 200));
            // The water trigger spans x -12..-4, y 9..12 and z -4..4, so it straddles the island
            // surface. Setting tag on the collider tags its GameObject.
            Kit.Trigger(Kit.Obj("Water", null, new Vector3(-8, 10.5f, 0)), new Vector3(8, 3, 8)).tag = "Water";

            // The trunk is 3.2 tall around y 11.6, so it spans y 10..13.2 and stands on the
            // surface.
            GameObject tree = Kit.Obj("Tree", null, new Vector3(0, 11.6f, 2.6f));
            // Box places by world position, so passing the tree's own position puts the trunk
            // exactly at the tree root's origin.
            Kit.Add<Res>(Kit.Box("Trunk", tree.transform, new Vector3(0, 11.6f, 2.6f), new Vector3(0.8f, 3.2f, 0.8f), "Res"), r =>
            {
                r.resType = ResType.TIMBER_30;
                r.useCountMax = 6;
                r.amountMin = 2;
                r.amountMax = 4;
                // The trunk gets a kinematic Rigidbody and its own AudioSource.
                r.gameObject.AddComponent<Rigidbody>().isKinematic = true;
                r.gameObject.AddComponent<AudioSource>();
            });
            Kit.Add<Res>(Kit.Box("Rock", null, new Vector3(2.2f, 11.6f, 0), Vector3.one, "Res"), r =>
            {
                r.resType = ResType.STONE_26;
                r.useCountMax = 4;
                r.amountMin = 2;
                r.amountMax = 3;
                r.endless = false;
            });
            // The mint and flint boxes span y 10..11, resting on the island surface.
            Kit.Add<Res>(Kit.Box("Mint", null, new Vector3(-1.5f, 10.5f, -1.5f), Vector3.one, "Res"), r => { r.resType = ResType.MINT_34; r.useCountMax = 1; r.amountMin = 1; r.amountMax = 2; });
            Kit.Add<Res>(Kit.Box("Flint", null, new Vector3(1.5f, 10.5f, -1.5f), Vector3.one, "Res"), r => { r.resType = ResType.FLINT_11; r.useCountMax = 2; r.amountMin = 1; r.amountMax = 1; r.endless = false; });

            // The boat floats over the sea floor 5 units south of the island's edge at z -10.
            GameObject boat = Kit.Box("Boat", null, new Vector3(0, -0.25f, -15), new Vector3(2, 1, 4), "Boat");
            // The trigger is a second BoxCollider, 6 x 24 x 3, alongside the solid 2 x 1 x 4 box.
            Kit.Trigger(boat, new Vector3(6, 24, 3));
            Kit.Add<Boat>(boat, b =>
            {
                b.sound = boat.AddComponent<AudioSource>();
                b.sitOnBoatSound = Kit.Clip("Sit On Boat");
                // The blockers form a wall 6 wide at z -12, between the boat and the island edge.
                b.blockers = Kit.Box("Boat Blockers", null, new Vector3(0, 0, -12), new Vector3(6, 2, 0.5f));
            });

            // The animals.
            GameObject bar = Kit.Prefab(Kit.Ui("Bot Health Bar", null));
            // The bot health bar is a root UI element with BotHealthUI and a "Bar Progress" child.
            // The same prefab goes to GameManager and to every BotPrefab template.
            Kit.Add<BotHealthUI>(bar, h => h.barProgress = Kit.Img("Bar Progress", bar.transform));
            gm.botHealthBarPrefab = bar;
            BotController bots = Kit.Add<BotController>(Kit.Obj("BotController"), c =>
            {
                c.playerTransform = p.transform;
                c.groundLayer = LayerMask.GetMask("Ground");
                // 300 * 300 = 90000 is the square of a 300-unit radius.
                c.DELETE_RADIUS_SQR = 300 * 300;
                // Template indices are 0 boar, 1 bear, 2 lioness, 3 goat, 4 lion and 5 rabbit.
                // Only the goat and the rabbit are built non-aggressive.
                c.botPrefabs = new[]
                {
                    new BotPrefab { botType = BotType.BOAR, botGameObject = BotPrefab("Boar", true, bar) },
                    new BotPrefab { botType = BotType.BEAR, botGameObject = BotPrefab("Bear", true, bar) },
                    new BotPrefab { botType = BotType.LIONESS, botGameObject = BotPrefab("Lioness", true, bar) },
                    new BotPrefab { botType = BotType.GOAT, botGameObject = BotPrefab("Goat", false, bar) },
                    new BotPrefab { botType = BotType.LION, botGameObject = BotPrefab("Lion", true, bar) },
                    new BotPrefab { botType = BotType.RABBIT, botGameObject = BotPrefab("Rabbit", false, bar) },
                };
            });
            gm.botController = bots;
            // Index 3 (goat) is placed beside the spawn point and index 0 (boar) at (30, 11, 30).
            bots.bots.Add(Place(bots.botPrefabs[3].botGameObject, new Vector3(-1.8f, 11, 1.8f), 0));
            bots.bots.Add(Place(bots.botPrefabs[0].botGameObject, new Vector3(30, 11, 30), 0));
            // botNum is set after both bots are added, so it starts at 2.
            bots.botNum = bots.bots.Count;
            BotSMController smBots = Kit.Add<BotSMController>(Kit.Obj("BotSMController"), c =>
            {
                c.playerTransform = p.transform;
                c.groundLayer = LayerMask.GetMask("Ground");
                // Index 0 is the wolf with 150 gold and index 1 the deer with 80, placed just
                // below in that order.
                c.botPrefabs = new[] { BotSMPrefab("Wolf", true, 150), BotSMPrefab("Deer", false, 80) };
            });
            smBots.bots.Add(Place(smBots.botPrefabs[0], new Vector3(25, 11, -5), 0));
            smBots.bots.Add(Place(smBots.botPrefabs[1], new Vector3(-20, 11, 10), 0));

            // Around.
            GameObject toilet = Kit.Ui("Toilet Meter", ui);
            // The toilet button is bound inside the callback, where the GoToilet component already
            // exists.
            Kit.Add<GoToilet>(toilet, t =>
            {
                t.fillImg = Kit.Img("Toilet Fill", toilet.transform);
                t.blinkImg = Kit.Img("Toilet Blink", toilet.transform);
                t.toiletAS = toilet.AddComponent<AudioSource>();
                t.clips = new[] { Kit.Clip("Toilet 1"), Kit.Clip("Toilet 2") };
                Kit.Btn("Toilet", toilet.transform, t.DoToilet);
            });
            // Wind gets timeDelay 20 and an AudioSource that starts disabled.
            Kit.Add<Wind>(Kit.Obj("Wind"), w => { w.timeDelay = 20; w.gameObject.AddComponent<AudioSource>().enabled = false; });
            // The map camera has its own Camera component, separate from the player's main camera,
            // and follows the player.
            Kit.Add<CameraMapController>(Kit.Obj("Map Camera"), m => { m.target = p.transform; m.gameObject.AddComponent<Camera>(); });
            // The rock starts at y 16, six units above the surface, moving down at 2 units per
            // second.
            GameObject rock = Kit.Obj("Falling Rock", null, new Vector3(5, 16, 5));
            rock.AddComponent<Rigidbody>().velocity = new Vector3(0, -2, 0);
            rock.AddComponent<CameraShaker>();
            Kit.Ui("Hint Arrow", ui).AddComponent<ArrowScale>();
            // The palm spots sit at local x 0, 4 and 8, that is world x -10, -6 and -2 at y 10, z
            // 20. AutoAdd gets a "Palm Leaves" template.
            GameObject palms = Kit.Obj("Palms", null, new Vector3(-10, 10, 20));
            for (int i = 0; i < 3; i++)
                Kit.Obj("Palm Spot " + i, palms.transform, new Vector3(i * 4, 0, 0));
            Kit.Add<AutoAdd>(palms, a => a.prefabForAdd = Kit.Prefab(Kit.Obj("Palm Leaves")));
        }
    }
}
