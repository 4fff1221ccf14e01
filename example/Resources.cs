/*
 * Builds the crafting half of a scene: a ResourceManager holding the resource table, four recipe
 * lists and the UI of a craft panel that starts hidden. R and Rec turn short argument lists into
 * table entries and recipes. Building makes each placeable object as a prefab plus a bare preview,
 * and RecipeCell lays out one cell of a recipe panel. Resources wires all of these into the
 * manager's fields and returns it, with a Crafting button on the given canvas that opens the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// idKey is the enum's name, and the icon is looked up by the display name, so a sprite
        /// must exist under that name. param is stored unchanged, and prefab and preview stay null
        /// for anything that is not a building.
        /// </summary>
        static ResourceItem R(ResType type, string name, ItemType itemType, int param, string description, GameObject prefab = null, GameObject preview = null)
        {
            return new ResourceItem
            {
                resType = type, idKey = type.ToString(), itemType = itemType, param = param, name = name,
                description = description, icon = Kit.Sprite(name), prefab = prefab, prefabBuildMode = preview
            };
        }

        /// <summary>
        /// Ingredients come as alternating type and count pairs: Rec(PICK_21, 1, TIMBER_30, 3,
        /// STONE_26, 3) gives the items timber x3 and stone x3 and the result pick x1.
        /// </summary>
        static Recipe Rec(ResType result, int amount, params object[] ingredients)
        {
            // Integer halving drops a trailing type given without a count, so seven arguments make
            // three items.
            RecItem[] items = new RecItem[ingredients.Length / 2];
            for (int i = 0; i < items.Length; i++)
                items[i] = new RecItem { itemType = (ResType)ingredients[2 * i], itemNum = (int)ingredients[2 * i + 1] };
            return new Recipe { items = items, result = new Item(result, amount) };
        }

        // A building and its preview: the real one with its collider (and script), the preview bare.
        static GameObject Building(string name, Vector3 size, out GameObject preview)
        {
            // The out parameter lets one call hand back both objects; the preview is made first,
            // and both are passed to Kit.Prefab.
            preview = Kit.Obj(name + " Preview");
            preview.AddComponent<MeshRenderer>();
            Kit.Prefab(preview);
            return Kit.Prefab(Kit.Box(name, null, Vector3.zero, size, "Building"));
        }

        // One ingredient or result cell of a recipe panel.
        static GameObject RecipeCell(string name, Transform panel)
        {
            // The Amount label hangs under the cell's Image child, not under the cell itself, next
            // to the resImg icon and the Text label.
            GameObject cell = Kit.Ui(name, panel);
            Kit.Img("resImg", cell.transform);
            Kit.Label("Text", cell.transform);
            Kit.Label("Amount", Kit.Img("Image", cell.transform).transform);
            return cell;
        }

        // The resource table, the recipes and the crafting panel.
        static ResourceManager Resources(Transform canvas)
        {
            GameObject craft = Kit.Ui("Craft Panel", canvas);
            ResourceManager rm = Kit.Add<ResourceManager>(Kit.Obj("ResourceManager"));
            rm.emptyCell = Kit.Sprite("Empty Cell");
            // The four category buttons are kept as their Image components, not as Buttons.
            rm.btnTools = Kit.Btn("Tools", craft.transform).GetComponent<Image>();
            rm.btnWeapons = Kit.Btn("Weapons", craft.transform).GetComponent<Image>();
            rm.btnPotions = Kit.Btn("Potions", craft.transform).GetComponent<Image>();
            rm.btnHouse = Kit.Btn("House", craft.transform).GetComponent<Image>();

            // Declared ahead because Building hands each preview back through an out parameter.
            GameObject bedPreview, firePreview, boxPreview, tablePreview, mediumPreview, smallPreview, floorPreview;
            // Bed and campfire are built before the table because each also gets its script and a
            // trigger box larger than its body: the bed's 2 by 1 by 3 box sits in a 3 by 3 by 4
            // trigger.
            GameObject bed = Building("Bed", new Vector3(2, 1, 3), out bedPreview);
            Kit.Add<Bed>(bed);
            Kit.Trigger(bed, new Vector3(3, 3, 4));
            GameObject fire = Building("Campfire", new Vector3(1, 0.5f, 1), out firePreview);
            Kit.Add<Campfire>(fire);
            Kit.Trigger(fire, new Vector3(5, 3, 5));
            // Entries follow the enum's order from AXE_00 to MINT_34; NONE and TREE have no entry.
            // The other buildings get their prefab inline.
            rm.resources = new[]
            {
                R(ResType.AXE_00, "Axe", ItemType.WEAPON, 0, "Cuts trees."),
                R(ResType.BED_01, "Bed", ItemType.BUILDING, 0, "Sleep until morning.", bed, bedPreview),
                R(ResType.BOW_02, "Bow", ItemType.WEAPON, 0, "Shoots arrows."),
                R(ResType.BOX_03, "Box", ItemType.BUILDING, 0, "A wooden box.", Building("Box", Vector3.one, out boxPreview), boxPreview),
                R(ResType.CAMPFIRE_04, "Campfire", ItemType.BUILDING, 0, "Keeps animals away.", fire, firePreview),
                R(ResType.COAL_06, "Coal", ItemType.RESOURCE, 0, "Burns long."),
                R(ResType.FIBER_08, "Fiber", ItemType.RESOURCE, 0, "Plant fiber for ropes."),
                R(ResType.FISH_09, "Fish", ItemType.FOOD, 20, "A fresh fish."),
                R(ResType.FISH_POD_10, "Fishing Pole", ItemType.WEAPON, 0, "Catches fish in water."),
                R(ResType.FLINT_11, "Flint", ItemType.RESOURCE, 0, "Makes sparks."),
                R(ResType.FLOOR_12, "Floor", ItemType.BUILDING, 0, "A wooden floor.", Building("Floor", new Vector3(3, 0.2f, 3), out floorPreview), floorPreview),
                R(ResType.HEALTH_POTION_15, "Health Potion", ItemType.FOOD, 50, "Heals wounds."),
                R(ResType.KNIFE_16, "Knife", ItemType.WEAPON, 0, "A sharp stone knife."),
                R(ResType.MEAT_18, "Meat", ItemType.FOOD, 25, "Roasted meat."),
                R(ResType.MEDIUM_TABLE_19, "Medium Table", ItemType.BUILDING, 0, "A medium table.", Building("Medium Table", new Vector3(1.5f, 1, 1), out mediumPreview), mediumPreview),
                R(ResType.PICK_21, "Pick", ItemType.WEAPON, 0, "Mines stone."),
                R(ResType.SMALL_TABLE_24, "Small Table", ItemType.BUILDING, 0, "A small table.", Building("Small Table", Vector3.one, out smallPreview), smallPreview),
                R(ResType.STONE_26, "Stone", ItemType.RESOURCE, 0, "A piece of rock."),
                R(ResType.SUNFLOWER_SEED_27, "Sunflower Seed", ItemType.FOOD, 5, "A handful of seeds."),
                R(ResType.SWORD_28, "Sword", ItemType.WEAPON, 0, "Fights animals."),
                R(ResType.TABLE_29, "Table", ItemType.BUILDING, 0, "A big table.", Building("Table", new Vector3(2, 1, 1), out tablePreview), tablePreview),
                R(ResType.TIMBER_30, "Timber", ItemType.RESOURCE, 0, "Wood from a tree."),
                R(ResType.MINT_34, "Mint", ItemType.FOOD, 10, "Fresh mint leaves."),
            };
            // Every recipe below has two or three ingredients, the counts that the Recipe 2 and
            // Recipe 3 panels have cells for.
            rm.recipiesTools = new[]
            {
                Rec(ResType.PICK_21, 1, ResType.TIMBER_30, 3, ResType.STONE_26, 3),
                Rec(ResType.FISH_POD_10, 1, ResType.TIMBER_30, 2, ResType.FIBER_08, 1),
                Rec(ResType.AXE_00, 1, ResType.TIMBER_30, 2, ResType.STONE_26, 2, ResType.FIBER_08, 1),
            };
            rm.recipiesWeapons = new[]
            {
                Rec(ResType.KNIFE_16, 1, ResType.STONE_26, 2, ResType.TIMBER_30, 1),
                Rec(ResType.BOW_02, 1, ResType.TIMBER_30, 3, ResType.FIBER_08, 3),
                Rec(ResType.SWORD_28, 1, ResType.TIMBER_30, 2, ResType.STONE_26, 5, ResType.FLINT_11, 1),
            };
            // Grouped by the category buttons; the Potions list also holds meat, whose recipe
            // makes two at once.
            rm.recipiesPotions = new[]
            {
                Rec(ResType.HEALTH_POTION_15, 1, ResType.MINT_34, 2, ResType.FISH_09, 1),
                Rec(ResType.MEAT_18, 2, ResType.FISH_09, 1, ResType.MINT_34, 1, ResType.COAL_06, 1),
            };
            rm.recipiesHouse = new[]
            {
                Rec(ResType.CAMPFIRE_04, 1, ResType.TIMBER_30, 3, ResType.STONE_26, 3),
                Rec(ResType.BED_01, 1, ResType.TIMBER_30, 5, ResType.FIBER_08, 5),
                Rec(ResType.TABLE_29, 1, ResType.TIMBER_30, 6, ResType.STONE_26, 2, ResType.FIBER_08, 1),
                Rec(ResType.FLOOR_12, 1, ResType.TIMBER_30, 4, ResType.STONE_26, 1),
                Rec(ResType.BOX_03, 1, ResType.TIMBER_30, 4, ResType.FIBER_08, 1),
            };

            GameObject slots = Kit.Ui("Craft Slots", craft.transform);
            // Eight craft slots, each a button with an Image and a Text child.
            rm.slots = new GameObject[8];
            for (int i = 0; i < rm.slots.Length; i++)
            {
                rm.slots[i] = Kit.Btn("Slot " + i, slots.transform).gameObject;
                Kit.Img("Image", rm.slots[i].transform);
                Kit.Label("Text", rm.slots[i].transform);
            }
            // The two-ingredient and three-ingredient recipe panels are built with false passed to
            // Kit.Ui, unlike the craft panel and the slot row.
            rm.r2_panel = Kit.Ui("Recipe 2", craft.transform, false);
            Kit.Label("Info", rm.r2_panel.transform);
            rm.btn_r2_rec_0 = RecipeCell("R2 Item 0", rm.r2_panel.transform);
            rm.btn_r2_rec_1 = RecipeCell("R2 Item 1", rm.r2_panel.transform);
            rm.btn_r2_rec_res = RecipeCell("R2 Result", rm.r2_panel.transform);
            rm.btn_r2_craft = Kit.Btn("R2 Craft", rm.r2_panel.transform).gameObject;
            rm.btn_r2_cancel = Kit.Btn("R2 Cancel", rm.r2_panel.transform).gameObject;
            rm.r3_panel = Kit.Ui("Recipe 3", craft.transform, false);
            Kit.Label("Info", rm.r3_panel.transform);
            rm.btn_r3_rec_0 = RecipeCell("R3 Item 0", rm.r3_panel.transform);
            rm.btn_r3_rec_1 = RecipeCell("R3 Item 1", rm.r3_panel.transform);
            rm.btn_r3_rec_2 = RecipeCell("R3 Item 2", rm.r3_panel.transform);
            rm.btn_r3_rec_res = RecipeCell("R3 Result", rm.r3_panel.transform);
            rm.btn_r3_craft = Kit.Btn("R3 Craft", rm.r3_panel.transform).gameObject;
            rm.btn_r3_cancel = Kit.Btn("R3 Cancel", rm.r3_panel.transform).gameObject;
            // Hidden only after all its children have been built.
            craft.SetActive(false);
            // This button sits on the canvas, outside the hidden panel, so it stays reachable. It
            // is given two handlers: showing the panel and rm.InitRecepies.
            Kit.Btn("Crafting", canvas, () => craft.SetActive(true), rm.InitRecepies);
            // Close lives inside the panel and only hides it.
            Kit.Btn("Close Crafting", craft.transform, () => craft.SetActive(false));
            return rm;
        }
    }
}
