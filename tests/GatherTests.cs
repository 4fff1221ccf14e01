/*
 * Drives a loaded "game" scene through Do commands to check gathering, inventory, crafting,
 * building and on-screen messages. The helpers read state back as short strings. Rows joins the
 * four message rows with "|", so four empty rows read "|||". Cell renders an inventory cell as
 * "sprite/title amount", or "-" when empty. Results are checked against the starting inventory of
 * ten stacks: axe, bed, meat, health potion, bow, campfire, knife, box, stone and timber, in cells
 * 0 to 9. Randomised yields are checked as ranges, and each test calls Load first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GatherTests : Play
{
    static PlayerController Pc { get { return GameManager.Instance.playerController; } }
    static List<Item> Items { get { return InventoryController.Instance.playerItems; } }
    static ResourceManager Rm { get { return ResourceManager.Instance; } }

    static int Amount(ResType t)
    {
        // Sums every stack of the type, so split stacks count together and a type with no stack
        // gives 0.
        return Items.Where(i => i.resType == t).Sum(i => i.amount);
    }

    static string Rows()
    {
        return string.Join("|", MsgManager.Instance.msgText.Select(t => t.text));
    }

    static string Child(GameObject go, string name)
    {
        return go.transform.FindChild(name).GetComponent<Text>().text;
    }

    static string Cell(int i)
    {
        GameObject c = InventoryController.Instance.itemsGUI[i].gameObject;
        // An inactive Text child marks the cell as empty, whatever its image still holds.
        if (!c.transform.FindChild("Text").gameObject.activeSelf)
            return "-";
        return c.transform.FindChild("Image").GetComponent<Image>().sprite.name + "/" + Child(c, "Text") + " " + Child(c, "Num");
    }

    static string Cells()
    {
        // Always renders all twelve cells, so trailing empty cells show as "-".
        return string.Join(",", Enumerable.Range(0, 12).Select(Cell));
    }

    /// <summary>
    /// Three axe hits 0.6 seconds apart, each waiting out the weapon cooldown. Two hits each take
    /// the trunk's six uses to zero.
    /// </summary>
    const string Chop = "press Fire1|wait 0.6|press Fire1|wait 0.6|press Fire1|wait 0.6";

    void Hits(string commands)
    {
        Do(commands.Split('|'));
    }

    [Fact]
    public void StartingKitFillsTheInventoryItsMessagesAndCells()
    {
        Load("game");
        Assert.Equal("AXE_00 x1,BED_01 x3,MEAT_18 x5,HEALTH_POTION_15 x5,BOW_02 x1,CAMPFIRE_04 x3,KNIFE_16 x1,BOX_03 x20,STONE_26 x10,TIMBER_30 x12",
            string.Join(",", Items));
        Assert.Equal("+ 1 Axe|+ 3 Bed|+ 5 Meat|+ 5 Health Potion", Rows());
        Do("click Inventory");
        Assert.Equal("Axe/Axe 1,Bed/Bed 3,Meat/Meat 5,Health Potion/Health Potion 5,Bow/Bow 1,Campfire/Campfire 3,Knife/Knife 1,Box/Box 20,Stone/Stone 10,Timber/Timber 12,-,-", Cells());
    }

    [Fact]
    public void ChoppingTheTreeGivesTimberFiberAndGoldAndTheTreeComesBack()
    {
        Load("game");
        Res trunk = Find<Res>("Trunk");
        // Cell 0 is the axe. A hit takes the trunk from 6 uses to 4, costs about 0.05 energy, and
        // starts a cooldown whose fill is near 0.9 at once and 0 after 0.6 seconds.
        Do("wait 31", "click Inventory", "touch Cell 0 0.1", "press Fire1");
        Assert.Equal(4, trunk.useCountToDestroy);
        Assert.InRange(Pc.player.energy, 0.95f, 0.952f);
        Assert.InRange(Pc.weaponFillImg.fillAmount, 0.8f, 0.99f);
        Assert.Contains("Action Button Cooldown:  fill 0.9", Example.Host.Screen());
        Do("wait 0.6");
        Assert.Equal(0, Pc.weaponFillImg.fillAmount);
        Assert.Equal("Timber", GameManager.Instance.txtObjectInfo.text);
        // The object info bar shows the remaining uses out of six, here 4/6.
        Assert.Equal(4 / 6f, GameManager.Instance.barObjectInfo.fillAmount, 3);
        Do("press Fire1", "wait 0.6", "press Fire1", "wait 0.2");
        int gold = Pc.player.gold;
        Assert.InRange(gold, 10, 25);
        Assert.Equal(ResType.TIMBER_30, Items[9].resType);
        // The trunk adds 2 to 4 timber to the 12 already in cell 9, plus 1 or 2 fiber and 10 to 25
        // gold. The message rows list fiber, timber and gold in that order, with the fourth row
        // empty.
        Assert.InRange(Items[9].amount, 14, 16);
        Assert.Equal(string.Format("+ {0} Fiber|+ {1} Timber|+{2} GOLD|", Amount(ResType.FIBER_08), Items[9].amount - 12, gold), Rows());
        Assert.InRange(Amount(ResType.FIBER_08), 1, 2);
        Assert.Equal(1, Pc.player.statTreesCut);
        // A felled trunk gets a non-kinematic Rigidbody so it falls.
        Assert.False(trunk.GetComponent<Rigidbody>().isKinematic);
        // The trunk is hidden and its collider off after 150 seconds. By 300 it is back at its
        // spawn point with six uses, and a fresh hit again takes it to 4.
        Do("wait 150");
        Assert.False(trunk.GetComponent<MeshRenderer>().enabled || trunk.GetComponent<BoxCollider>().enabled);
        Do("wait 150");
        Assert.True(trunk.GetComponent<MeshRenderer>().enabled && trunk.GetComponent<BoxCollider>().enabled && trunk.enabled);
        Assert.Equal(6, trunk.useCountToDestroy);
        Assert.True((trunk.transform.position - new Vector3(0, 11.6f, 2.6f)).magnitude < 0.001f);
        Do("press Fire1");
        Assert.Equal(4, trunk.useCountToDestroy);
    }

    [Theory]
    [InlineData("Cell 10", 0, "Trunk", 6)]
    [InlineData("Cell 0", 45, "Rock", 4)]
    public void HitsNeededFollowTheWeaponsDamageForTheResource(string cell, int turnFrames, string res, int hits)
    {
        Load("game");
        Res target = Find<Res>(res);
        // Crafting slot 0 of the default category adds the pick, which lands in cell 10. Turning
        // 45 frames faces the rock.
        Do("click Crafting", "click Slot 0", "click R2 Craft", "wait 0.5", "click Close Crafting", "click Inventory", "touch " + cell + " 0.1", "axis Mouse X 1", "frames " + turnFrames, "axis Mouse X 0");
        // The pick takes the trunk's 6 uses one at a time, and the axe takes the rock's 4 one at a
        // time. The target must survive every hit but the last.
        for (int i = 1; i < hits; i++)
            Do("press Fire1", "wait 0.6");
        Assert.True(target.enabled && target.useCountToDestroy > 0);
        Do("press Fire1");
        Assert.False(target.enabled);
    }

    [Fact]
    public void FireNeedsEnergyAndAFinishedCooldown()
    {
        Load("game");
        Res trunk = Find<Res>("Trunk");
        // The second press comes before the cooldown ends, so only one hit lands.
        Do("click Inventory", "touch Cell 0 0.1", "press Fire1", "press Fire1");
        Assert.Equal(4, trunk.useCountToDestroy);
        Assert.InRange(Pc.player.energy, 0.95f, 0.952f);
        for (int k = 0; k < 6; k++)
            Do("axis Horizontal " + (k % 2 == 0 ? 1 : -1), "press Shift", "wait 3.1");
        Do("axis Horizontal 0", "frames 2");
        float energy = Pc.player.energy;
        Assert.True(energy < 0.05f);
        // With energy exhausted the action button's red channel drops to 0.5.
        Assert.Equal(0.5f, GameManager.Instance.btnAction.color.r);
        // A press without energy lands no hit and starts no cooldown, and energy keeps recovering.
        Do("press Fire1");
        Assert.True(Pc.player.energy > energy);
        Assert.Equal(0, Pc.weaponFillImg.fillAmount);
    }

    [Fact]
    public void MiningTheRockWithThePickGivesStoneAndGoldAndTheRockComesBack()
    {
        Load("game");
        Res rock = Find<Res>("Rock");
        Do("click Crafting", "click Slot 0", "click R2 Craft", "wait 0.5", "click Close Crafting", "click Inventory", "touch Cell 10 0.1",
            "axis Mouse X 1", "frames 45", "axis Mouse X 0", "press Fire1");
        Assert.Equal(PlayerController.Weapon.PICK, Pc.currentWeapon);
        // The pick takes 2 of the rock's 4 uses per hit, so two hits break it.
        Assert.Equal(2, rock.useCountToDestroy);
        Do("wait 0.6", "press Fire1", "wait 0.2");
        // Mining spends nothing and yields 9 to 10 stone in all, checked against the 10 already
        // held.
        Assert.InRange(Amount(ResType.STONE_26), 9, 10);
        Assert.InRange(Pc.player.gold, 10, 25);
        Assert.Equal(1, Pc.player.statOreMined);
        Assert.False(rock.GetComponent<MeshRenderer>().enabled || rock.GetComponent<BoxCollider>().enabled);
        // A mined rock comes back after 300 seconds with 4 uses.
        Do("wait 300");
        Assert.True(rock.GetComponent<MeshRenderer>().enabled && rock.GetComponent<BoxCollider>().enabled && rock.enabled);
        Assert.Equal(4, rock.useCountToDestroy);
    }

    [Fact]
    public void FishingCatchesAFishHalfTheTimeOnlyInWater()
    {
        Load("game");
        Do("click Inventory", "touch Cell 0 0.1");
        Hits(Chop);
        // Chopping first gives the fiber that the second Tools recipe needs.
        Do("click Crafting", "click Slot 1", "click R2 Craft", "wait 0.5", "click Close Crafting", "click Inventory");
        // The pole's cell is looked up by type because crafting appends the new stack after the
        // others. Waiting 45 seconds lets every message row expire.
        Do("touch Cell " + Items.FindIndex(i => i.resType == ResType.FISH_POD_10) + " 0.1", "wait 45");
        Assert.Equal(PlayerController.Weapon.FISHPOLE, Pc.currentWeapon);
        Assert.Equal("|||", Rows());
        Do("press Fire1", "wait 2");
        Assert.Equal("NO WATER...|||", Rows());
        // Strafing left for 1.2 seconds puts water in reach.
        Do("axis Horizontal -1", "wait 1.2", "axis Horizontal 0", "wait 3");
        int fish = 0, bad = 0;
        // Casts up to twelve times, stopping once both a catch and a miss have been seen.
        for (int k = 0; k < 12 && (fish == 0 || bad == 0); k++)
        {
            int before = Amount(ResType.FISH_09);
            Do("press Fire1", "wait 1.4");
            // The result is not in 1.4 seconds after a cast but is by 1.6.
            Assert.Equal(before, Amount(ResType.FISH_09));
            Do("wait 0.2");
            if (Amount(ResType.FISH_09) > before)
                fish++;
            else
                bad++;
            Assert.Equal(Amount(ResType.FISH_09) > before ? "+ 1 Fish|||" : "BAD LUCK|||", Rows());
            Do("wait 3.1");
        }
        Assert.True(fish > 0 && bad > 0);
    }

    [Fact]
    public void TappingCellsEatsEquipsDropsToTheHandAndStartsBuilding()
    {
        Load("game");
        Pc.player.hp = 0.5f;
        Do("click Inventory", "touch Cell 2 0.1");
        // Eating one meat restores 0.25 hp, so 0.5 becomes 0.75, and fills food to 1.
        Assert.Equal(0.75f, Pc.player.hp, 3);
        Assert.Equal(1f, Pc.player.food);
        Assert.Equal("Meat/Meat 4", Cell(2));
        Do("touch Cell 6 0.1");
        Assert.Equal(PlayerController.Weapon.KNIFE, Pc.currentWeapon);
        Assert.True(InventoryController.Instance.weaponImg.enabled);
        Assert.Equal("Knife", InventoryController.Instance.weaponImg.sprite.name);
        Assert.Equal("Knife", GameManager.Instance.btnAction.sprite.name);
        // The knife reaches 2 units with force 2.
        Assert.Equal(2f, Pc.actionDistance);
        Assert.Equal(2, Pc.weaponForce);
        // Cell 8 holds stone, which is not a weapon, so the hand returns to ARM and the weapon
        // image hides.
        Do("touch Cell 8 0.1");
        Assert.Equal(PlayerController.Weapon.ARM, Pc.currentWeapon);
        Assert.False(InventoryController.Instance.weaponImg.enabled);
        Do("touch Cell 5 0.1");
        Assert.NotNull(GameObject.Find("Campfire Preview(Clone)"));
    }

    [Fact]
    public void EatingTheLastUnitRemovesTheStackAndShiftsTheCells()
    {
        Load("game");
        Do("click Inventory");
        // Five taps eat the whole meat stack. hp stays at 1.
        for (int k = 0; k < 5; k++)
            Do("touch Cell 2 0.1");
        Assert.Equal(0, Amount(ResType.MEAT_18));
        Assert.Equal(1f, Pc.player.hp);
        // The emptied stack is removed and later stacks shift left, so the potion moves into cell
        // 2 and cell 9 becomes empty.
        Assert.Equal("Health Potion/Health Potion 5", Cell(2));
        Assert.Equal("-", Cell(9));
    }

    [Fact]
    public void TappingAnEmptyCellUsesNothing()
    {
        Load("game");
        Do("click Inventory", "touch Cell 11 0.1");
        Assert.Equal(PlayerController.Weapon.ARM, Pc.currentWeapon);
        Assert.Equal(10, Items.Count);
    }

    [Fact]
    public void LongPressShowsTheItemInfoToUseCloseAndRemove()
    {
        Load("game");
        ItemInfoPanel info = GameManager.Instance.itemInfoPanel;
        // A touch held for 1.2 seconds opens the info panel for that cell and hides the inventory.
        Do("click Inventory", "touch Cell 2 1.2");
        Assert.False(info.inventoryPanel.activeSelf);
        Assert.Equal("Meat|Meat|Roasted meat.|5", info.itemIcon.sprite.name + "|" + info.itemTitle.text + "|" + info.itemDescription.text + "|" + info.itemAmount.text);
        Do("click Use");
        Assert.Equal(4, Amount(ResType.MEAT_18));
        // With more than one left after Use the panel stays open and shows the new amount.
        Assert.Equal("4", info.itemAmount.text);
        Assert.True(info.gameObject.activeSelf);
        Do("click Close Info");
        Assert.False(info.gameObject.activeSelf);
        Assert.Equal("Meat/Meat 4", Cell(2));
        // The axe is equipped and then removed. The hand returns to ARM, the inventory panel
        // reopens, and the stacks shift left.
        Do("touch Cell 0 0.1", "touch Cell 0 1.2", "click Remove");
        Assert.Equal(PlayerController.Weapon.ARM, Pc.currentWeapon);
        Assert.Equal(0, Amount(ResType.AXE_00));
        Assert.True(info.inventoryPanel.activeSelf);
        Assert.Equal("Bed/Bed 3", Cell(0));
        Assert.Equal("-", Cell(9));
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    public void UseInTheInfoClosesItOnceOneOrNoneIsLeft(int taps)
    {
        Load("game");
        Do("click Inventory");
        for (int k = 0; k < taps; k++)
            Do("touch Cell 2 0.1");
        Do("touch Cell 2 1.2", "click Use");
        // Three taps leave 2 meat and Use leaves 1. Four taps leave 1 and Use leaves 0, which
        // removes the stack and shifts the potion into cell 2. The panel closes in both cases.
        Assert.Equal(4 - taps, Amount(ResType.MEAT_18));
        Assert.False(GameManager.Instance.itemInfoPanel.gameObject.activeSelf);
        Assert.Equal(taps == 4 ? "Health Potion/Health Potion 5" : "Meat/Meat 1", Cell(2));
    }

    [Fact]
    public void CraftingSpendsTheIngredientsAndAddsTheResult()
    {
        Load("game");
        Do("click Crafting", "click Weapons", "click Slot 0");
        Assert.False(GameManager.Instance.panelSlots.activeSelf);
        Assert.True(Rm.r2_panel.activeSelf);
        // Each recipe button reads as "name amount". The knife costs 2 stone and 1 timber and
        // yields one knife.
        Assert.Equal("Stone 2,Timber 1,Knife 1,A sharp stone knife.", string.Join(",", new[] { Rm.btn_r2_rec_0, Rm.btn_r2_rec_1, Rm.btn_r2_rec_res }
            .Select(c => Child(c, "Text") + " " + c.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text)) + "," + Child(Rm.r2_panel, "Info"));
        Assert.Equal("Stone", Rm.btn_r2_rec_0.transform.FindChild("resImg").GetComponent<Image>().sprite.name);
        Do("click R2 Craft", "frames 2");
        Assert.True(GameManager.Instance.craftProgress.gameObject.activeSelf);
        Assert.InRange(GameManager.Instance.craftProgress.fillAmount, 0.01f, 0.9f);
        // Crafting writes an "[Advertisement]" line to the output.
        Assert.Contains("[Advertisement]", Output);
        Do("wait 0.5");
        // 10 − 2 stone, 12 − 1 timber, and a second knife, with one craft counted.
        Assert.Equal("8 11 2 1", Amount(ResType.STONE_26) + " " + Amount(ResType.TIMBER_30) + " " + Amount(ResType.KNIFE_16) + " " + Pc.player.statCraftedItems);
        Assert.False(GameManager.Instance.craftProgress.gameObject.activeSelf);
        Assert.True(GameManager.Instance.panelSlots.activeSelf);
        Assert.False(Rm.r2_panel.activeSelf);
    }

    [Theory]
    [InlineData("Tools", "+--")]
    [InlineData("Potions", "--")]
    [InlineData("House", "+--+-")]
    public void ACategoryLightsOnlyItselfAndDimsWhatCannotBeMade(string category, string lit)
    {
        Load("game");
        Do("click Crafting", "click " + category);
        // Only the selected category button is fully opaque, and the others are alpha 0.
        foreach (Image b in new[] { Rm.btnTools, Rm.btnWeapons, Rm.btnPotions, Rm.btnHouse })
            Assert.Equal(b.name == category ? 1f : 0f, b.color.a);
        // Each character of lit stands for one recipe slot. '+' is craftable at alpha 1 and '-' is
        // dimmed to 0.5. Slots past the string's length have their image turned off.
        for (int i = 0; i < Rm.slots.Length; i++)
        {
            Image img = Rm.slots[i].transform.FindChild("Image").GetComponent<Image>();
            Assert.Equal(i < lit.Length, img.enabled);
            if (i < lit.Length)
                Assert.Equal(lit[i] == '+' ? 1f : 0.5f, img.color.a);
        }
    }

    [Fact]
    public void ADimmedRecipesCraftDoesNothingAndCancelGoesBack()
    {
        Load("game");
        // The bow recipe in Weapons slot 1 is dimmed for the starting inventory, so Craft adds no
        // bow and counts no craft.
        Do("click Crafting", "click Weapons", "click Slot 1", "click R2 Craft", "wait 0.5");
        Assert.Equal(0, Amount(ResType.BOW_02) - 1);
        Assert.Equal(0, Pc.player.statCraftedItems);
        Assert.True(Rm.r2_panel.activeSelf);
        Do("click R2 Cancel");
        Assert.False(Rm.r2_panel.activeSelf);
        Assert.True(GameManager.Instance.panelSlots.activeSelf);
    }

    [Fact]
    public void AThreeIngredientCraftRemovesTheStacksItSpendsToNothing()
    {
        Load("game");
        Do("click Inventory", "touch Cell 0 0.1");
        Hits(Chop);
        int fiber = Amount(ResType.FIBER_08);
        Do("click Crafting", "click Tools");
        // Each pass crafts one axe from the Tools recipe whose third ingredient is fiber, until
        // all the fiber is spent.
        for (int k = 0; k < fiber; k++)
        {
            Do("click Slot 2");
            Assert.True(Rm.r3_panel.activeSelf);
            Assert.Equal("Fiber", Child(Rm.btn_r3_rec_2, "Text"));
            Do("click R3 Craft", "wait 0.5");
        }
        Assert.Equal(1 + fiber, Amount(ResType.AXE_00));
        // Spending a stack to zero must remove it, not leave a stack of zero.
        Assert.DoesNotContain(Items, i => i.resType == ResType.FIBER_08 || i.amount <= 0);
        // With no fiber left the axe recipe shows dimmed.
        Assert.Equal(0.5f, Rm.slots[2].transform.FindChild("Image").GetComponent<Image>().color.a);
    }

    [Fact]
    public void BuildingPlacesThePrefabWhereThePreviewStandsAndGivesBackTheWeapon()
    {
        Load("game");
        // The knife is equipped before building so the test can see it given back after the
        // campfire is placed.
        Do("click Inventory", "touch Cell 6 0.1", "touch Cell 5 0.1", "frames 2");
        Transform preview = GameObject.Find("Campfire Preview(Clone)").transform;
        Vector3 at = preview.position;
        Quaternion turn = preview.rotation;
        Assert.True((at - new Vector3(0, 11.6f, 2.2f)).magnitude < 0.001f);
        // The preview's yaw snaps to a multiple of 45 degrees.
        Assert.Equal(0, (int)System.Math.Round(preview.eulerAngles.y) % 45);
        Assert.Equal("Build", GameManager.Instance.btnAction.sprite.name);
        Do("press Fire1", "frames 2");
        Transform fire = GameObject.Find("Campfire(Clone)").transform;
        Assert.Equal(at, fire.position);
        Assert.Equal(turn, fire.rotation);
        Assert.Null(GameObject.Find("Campfire Preview(Clone)"));
        // Three starting campfires minus one placed leaves 2.
        Assert.Equal(2, Amount(ResType.CAMPFIRE_04));
        Assert.Equal(PlayerController.Weapon.KNIFE, Pc.currentWeapon);
    }

    [Theory]
    [InlineData("Cell 1", "Bed", false)]
    [InlineData("Cell 7", "Box", true)]
    public void OnlyBedsTablesAndFloorsNeedGroundUnderThePreview(string cell, string building, bool inAir)
    {
        Load("game");
        // Turning 90 frames points the preview over empty space at z of about −7.
        Do("axis Mouse X 1", "frames 90", "axis Mouse X 0", "click Inventory", "touch " + cell + " 0.1", "frames 2");
        Vector3 p = GameObject.Find(building + " Preview(Clone)").transform.position;
        Assert.Equal(-7f, p.z, 2);
        Do("press Fire1", "frames 2");
        // A box is placed even in the air, while a bed is not.
        Assert.Equal(inAir, GameObject.Find(building + "(Clone)") != null);
        if (inAir)
            return;
        // Looking down brings the bed preview onto the ground, where it is placed at height 10.
        Do("axis Mouse Y -1", "frames 20", "axis Mouse Y 0", "frames 2", "press Fire1", "frames 2");
        Assert.Equal(10f, GameObject.Find(building + "(Clone)").transform.position.y, 2);
    }

    [Fact]
    public void AnotherBuildingReplacesThePreviewAndAWeaponLeavesBuildMode()
    {
        Load("game");
        // Choosing a bed while the campfire preview is up replaces that preview.
        Do("click Inventory", "touch Cell 5 0.1", "touch Cell 1 0.1", "frames 2");
        Assert.Null(GameObject.Find("Campfire Preview(Clone)"));
        Assert.NotNull(GameObject.Find("Bed Preview(Clone)"));
        Do("touch Cell 0 0.1", "press Fire1", "frames 2");
        Assert.Null(GameObject.Find("Bed Preview(Clone)"));
        Assert.Null(GameObject.Find("Bed(Clone)"));
        Assert.Equal(3, Amount(ResType.BED_01));
        // After the axe is chosen, the press chops the trunk (6 to 4) instead of placing a bed.
        Assert.Equal(4, Find<Res>("Trunk").useCountToDestroy);
    }

    [Fact]
    public void MessagesShowOldestFirstFadeAndExpireOneAtATime()
    {
        Load("game");
        Text first = MsgManager.Instance.msgText[0];
        Do("wait 1");
        // The oldest row stays fully opaque for a second, fades to 0.6–0.7 by the next second, and
        // is gone by 3.5 seconds, when the rows move up.
        Assert.Equal(1f, first.color.a);
        Do("wait 1");
        Assert.InRange(first.color.a, 0.6f, 0.7f);
        Do("wait 1.5");
        Assert.Equal("+ 3 Bed|+ 5 Meat|+ 5 Health Potion|+ 1 Bow", Rows());
        List<string> seen = new List<string>();
        // Every three seconds the next queued message reaches the top row. The final empty string
        // shows the queue has run out after the ten starting stacks.
        for (int k = 0; k < 10; k++)
        {
            seen.Add(first.text);
            Do("wait 3");
        }
        Assert.Equal("+ 3 Bed,+ 5 Meat,+ 5 Health Potion,+ 1 Bow,+ 3 Campfire,+ 1 Knife,+ 20 Box,+ 10 Stone,+ 12 Timber,", string.Join(",", seen));
        Do("key Alpha3", "frames 1");
        // After Alpha3 the top row holds an integer from 100 to 998, and the other three rows are
        // empty.
        Assert.InRange(int.Parse(first.text), 100, 998);
        Assert.EndsWith("|||", Rows());
    }

    [Fact]
    public void ASlotPastTheCategorysRecipesDoesNothing()
    {
        Load("game");
        // Tools has three recipes, so slot 4 opens no recipe panel and the slot grid stays up.
        Do("click Crafting", "click House", "click Tools", "click Slot 4");
        Assert.True(GameManager.Instance.panelSlots.activeSelf);
        Assert.False(Rm.r2_panel.activeSelf || Rm.r3_panel.activeSelf);
    }

    [Fact]
    public void CampfiresPlacedWithTheInventoryOpenGiveBackTheHandAndLeaveTheirCell()
    {
        Load("game");
        Do("click Inventory");
        for (int k = 0; k < 4; k++)
        {
            // Three campfires can be placed. The fourth tap finds the stack removed and the knife
            // shifted into cell 5, so it equips the knife instead.
            Do("touch Cell 5 0.1", "frames 3", "press Fire1");
            Assert.Equal(k < 3 ? "Arm" : "Knife", GameManager.Instance.btnAction.sprite.name);
            Assert.Equal(k < 2 ? "Campfire/Campfire " + (2 - k) : "Knife/Knife 1", Cell(5));
        }
        Assert.Equal(3, Object.FindObjectsOfType<Campfire>().Length);
    }
}
