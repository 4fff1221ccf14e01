/*
 * Builds the "island" scene, which uses the Str_Island_Game player rather than the root
 * PlayerController, and the Hub helper that both scenes call to create the GameManager. Island
 * sets up the HUD, a flat ground, and a player with camera, animator, two put-away weapons, vitals
 * and a starting inventory. It then adds the inventory UI, two animals and two resources. The one
 * player reference is handed to the ResourceManager and to the weapon buttons, so all of them act
 * on it.
 */
using Str_Island_Game;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

namespace Example
{
    public static partial class Scenes
    {
        // The hub's object info, shared by "game" and "island".
        static GameManager Hub(Transform canvas)
        {
            // The object info panel starts inactive, with its label and bar created inside it. The
            // Pause button flips IsPaused on each click.
            GameManager gm = Kit.Add<GameManager>(Kit.Obj("GameManager"));
            gm.panelObjectInfo = Kit.Ui("Object Info", canvas, false);
            gm.txtObjectInfo = Kit.Label("Object Name", gm.panelObjectInfo.transform);
            gm.barObjectInfo = Kit.Img("Object Bar", gm.panelObjectInfo.transform);
            Kit.Btn("Pause", canvas, () => gm.IsPaused = !gm.IsPaused);
            return gm;
        }

        static InventoryItem NewInventoryItem(string name, int count)
        {
            // Each call creates a new InventoryItem in memory, with a blank sprite named after the
            // item as its icon.
            InventoryItem item = ScriptableObject.CreateInstance<InventoryItem>();
            item.Info.name = name;
            item.Info.icon = Kit.Sprite(name);
            item.Info.count = count;
            return item;
        }

        // A weapon in the hand, put away until it is taken.
        static Weapon NewWeapon(string name, Transform hand, global::PlayerController.Weapon kind, float reloadTime)
        {
            // The model sits under the hand at (0.3, -0.3, 0.5), the same offset W uses in the
            // game scene. The AudioSource is added in the Kit.Add callback.
            Weapon weapon = Kit.Add<Weapon>(Kit.Obj(name, hand, new Vector3(0.3f, -0.3f, 0.5f)), w => w.sound = w.gameObject.AddComponent<AudioSource>());
            weapon.data = ScriptableObject.CreateInstance<WeaponData>();
            weapon.data.animationType = kind;
            // Only the damage distance (2) and the reload time are set on the new WeaponData.
            weapon.data.damage.damageDistance = 2;
            weapon.data.reloadTime = reloadTime;
            weapon.gameObject.SetActive(false);
            return weapon;
        }

        static void Island()
        {
            // The three vital bars sit directly on the canvas as single images, unlike the outer
            // and inner pairs that Bar makes.
            Canvas canvas = Kit.Canvas("HUD Canvas");
            HUDCanvas hud = Kit.Add<HUDCanvas>(canvas.gameObject, h =>
            {
                h.healthBar = Kit.Img("Health Bar", canvas.transform);
                h.energyBar = Kit.Img("Energy Bar", canvas.transform);
                h.foodBar = Kit.Img("Food Bar", canvas.transform);
            });
            // The GameManager created by Hub is not kept here.
            Hub(canvas.transform);
            ResourceManager rm = Resources(canvas.transform);

            // The ground's top is at y 0 (centre -5, height 10, 100 units across), so the player
            // starts one unit above it.
            Kit.Box("Ground", null, new Vector3(0, -5, 0), new Vector3(100, 10, 100), "Ground", Kit.Ground);
            GameObject p = Kit.Obj("Player", null, new Vector3(0, 1, 0));
            p.tag = "Player";
            p.layer = Kit.Player;
            Str_Island_Game.PlayerController player = Kit.Add<Str_Island_Game.PlayerController>(p);
            Camera cam = Kit.MainCamera(p.transform, new Vector3(0, 0.6f, 0));
            // The camera is renamed while keeping the MainCamera tag that Kit.MainCamera gave it.
            cam.gameObject.name = "Camera";
            Kit.Add<RigidbodyFirstPersonController>(p, c => { c.cam = cam; c.stepSound = p.AddComponent<AudioSource>(); });
            Animator anim = Kit.Add<Animator>(p);
            // Adds one animator layer per name of the root PlayerController.Weapon enum, for
            // example "AXE".
            foreach (string layer in System.Enum.GetNames(typeof(global::PlayerController.Weapon)))
                anim.AddLayer(layer);
            anim.AddEvent("Hit", null, "AnimationInteract");
            Kit.Add<AnimationEventHandler>(p, h => h.unit = player);

            Weapon axe = NewWeapon("Axe", cam.transform, global::PlayerController.Weapon.AXE, 0.5f);
            Weapon pole = NewWeapon("Fishing Pole", cam.transform, global::PlayerController.Weapon.FISHPOLE, 1);
            player.defayltWeapon = axe;
            // All three vitals start at 100.
            player.profile = new VitalParams { Health = 100, Energy = 100, Food = 100 };
            InventoryContainer inventory = ScriptableObject.CreateInstance<InventoryContainer>();
            inventory.Add(NewInventoryItem("Knife", 1));
            // The inventory holding one Knife goes into a private field by name through Kit.Set,
            // which throws if no such field exists up the class chain.
            Kit.Set(player, "_defaultInventory", inventory);
            // These masks match the Stone box on the Resource layer and the Lake box on the Water
            // layer further down.
            player.resourceMask = LayerMask.GetMask("Resource");
            player.waterMask = LayerMask.GetMask("Water");
            rm.Player = player;

            // The slot template is a root "Slot" UI object whose "Slot UI" child carries
            // InventorySlotUI. InventoryContainerUI receives the root as itemSlotPrefab.
            GameObject slot = Kit.Prefab(Kit.Ui("Slot", null));
            GameObject slotUi = Kit.Ui("Slot UI", slot.transform);
            Kit.Add<InventorySlotUI>(slotUi, s =>
            {
                s.icon = Kit.Img("Icon", slotUi.transform);
                s.itemName = Kit.Label("Name", slotUi.transform);
                s.itemCount = Kit.Label("Count", slotUi.transform);
            });
            InventoryContainerUI ui = Kit.Add<InventoryContainerUI>(Kit.Ui("Inventory UI", canvas.transform), u => u.itemSlotPrefab = slot);
            Kit.Btn("Inventory", canvas.transform, ui.UpdateContainerUI);
            // Both buttons act on the same player object and pass the weapons created above.
            Kit.Btn("Take Axe", canvas.transform, () => player.SetWeapon(axe));
            Kit.Btn("Take Fishing Pole", canvas.transform, () => player.SetWeapon(pole));

            // The wolf box has size 1 and centre y 0.5, so it rests on the ground. Only the wolf's
            // AnimalBase gets the player as target.
            GameObject wolf = Kit.Box("Wolf", null, new Vector3(10, 0.5f, 10), Vector3.one, "Animal", Kit.Animal);
            wolf.AddComponent<Animator>();
            Kit.Add<AnimalBase>(wolf, a => a.target = p.transform);
            GameObject deer = Kit.Box("Deer", null, new Vector3(-10, 0.5f, 10), Vector3.one, "Animal", Kit.Animal);
            deer.AddComponent<Animator>();
            deer.AddComponent<AnimalBase>();
            // The stone is tagged "Res" on Kit.Resource (layer 9), which the player's resourceMask
            // covers.
            Kit.Add<Res>(Kit.Box("Stone", null, new Vector3(0, 1.6f, 2.2f), Vector3.one, "Res", Kit.Resource), r =>
            {
                r.resType = ResType.STONE_26;
                r.useCountMax = 3;
                r.amountMin = 1;
                r.amountMax = 3;
                r.endless = false;
            });
            // The lake sits on the layer named "Water" and is tagged "Water". It gives FISH_09
            // with useCountMax 1 and leaves the amounts unset.
            Kit.Add<Res>(Kit.Box("Lake", null, new Vector3(2.2f, 1.6f, 0), Vector3.one, "Water", LayerMask.NameToLayer("Water")), r =>
            {
                r.resType = ResType.FISH_09;
                r.useCountMax = 1;
            });
        }
    }
}
