/*
 * Drives the island scene through the host's typed commands and checks the player, the stone, the
 * inventory and its UI, and the animals. Island loads the scene and caches the player and the
 * stone, so every test calls it first. Item and Screen read state back after the commands have
 * run. Hits on the stone show in useCountToDestroy, which starts at three and drops by one for
 * each accepted swing. NewItem builds standalone items with a count of one, which tests add
 * directly to grow the inventory before removing from it.
 */
using System.Collections.Generic;
using Str_Island_Game;
using UnityEngine;
using Xunit;

public class IslandTests : Play
{
    Str_Island_Game.PlayerController player;
    Res stone;

    void Island()
    {
        Load("island");
        player = Find<Str_Island_Game.PlayerController>("Player");
        stone = Find<Res>("Stone");
    }

    static string Screen()
    {
        return Example.Host.Screen();
    }

    InventoryItem Item(string name)
    {
        // Returns the first entry with that name, or null when there is none, so callers check for
        // null before reading a count.
        return player.inventory.Items.Find(x => x.Info.name == name);
    }

    static InventoryItem NewItem(string name)
    {
        // CreateInstance is required because InventoryItem is a ScriptableObject type, which can't
        // be made with new.
        InventoryItem item = ScriptableObject.CreateInstance<InventoryItem>();
        item.Info.name = name;
        item.Info.count = 1;
        return item;
    }

    [Fact]
    public void StartFillsTheHudShowsTheAxeAndPlays()
    {
        Island();
        // The three bars print as one block in this order, each full at start.
        Assert.Contains("Health Bar:  fill 1.00\n  Energy Bar:  fill 1.00\n  Food Bar:  fill 1.00", Screen());
        Assert.True(player.weapon.gameObject.activeSelf);
        // A weight of 1 on the AXE animator layer means the axe pose is active.
        Assert.Equal(1, player.anim.GetLayerWeight(player.anim.GetLayerIndex("AXE")));
        Assert.Equal("Knife", Assert.Single(player.inventory.Items).Info.name);
        // One swing at the stone in view lowers its count from three to two.
        Do("press Fire1");
        Assert.Equal(2, stone.useCountToDestroy);
    }

    [Fact]
    public void LookShowsWhatTheViewMeetsAndHidesItWhenItMeetsNothing()
    {
        Island();
        Assert.Contains("Object Name: \"Stone\"", Screen());
        // Turning right for 22 frames moves the view off the stone onto nothing, so the info panel
        // goes. 23 more frames reach the fish.
        Do("axis \"Mouse X\" 1", "frames 22");
        Assert.DoesNotContain("Object Info", Screen());
        Do("frames 23", "axis \"Mouse X\" 0", "frames 2");
        Assert.Contains("Object Name: \"Fish\"", Screen());
    }

    [Fact]
    public void ThreeSwingsCollectTheStoneAndHideIt()
    {
        Island();
        // Three swings half a second apart take useCountToDestroy from three to zero, which
        // collects the stone and hides its info.
        Do("press Fire1", "wait 0.5", "press Fire1", "wait 0.5", "press Fire1", "wait 0.5");
        Assert.True(player.weapon.sound.isPlaying);
        Assert.Equal(0, stone.useCountToDestroy);
        // The collected amount is only checked to lie between one and three.
        Assert.InRange(Item("Stone").Info.count, 1, 3);
        Assert.DoesNotContain("Object Info", Screen());
    }

    [Fact]
    public void ASwingWhileTheWeaponReloadsIsIgnored()
    {
        Island();
        // The second press comes at once and the third 0.4 s later, both inside the reload, so
        // only the first counts. 0.1 s more, 0.5 s after the first, lets the next swing through.
        Do("press Fire1", "press Fire1", "wait 0.4", "press Fire1");
        Assert.Equal(2, stone.useCountToDestroy);
        Do("wait 0.1", "press Fire1");
        Assert.Equal(1, stone.useCountToDestroy);
    }

    [Fact]
    public void ASwingAtNothingDoesNothing()
    {
        Island();
        // Turning left for 45 frames points the view at nothing, so the swing leaves the stone at
        // three and the inventory at its one knife.
        Do("axis \"Mouse X\" -1", "frames 45", "axis \"Mouse X\" 0", "press Fire1", "wait 0.5");
        Assert.Equal(3, stone.useCountToDestroy);
        Assert.Single(player.inventory.Items);
    }

    [Theory]
    [InlineData("Axe", false)]
    [InlineData("Fishing Pole", true)]
    public void OnlyTheFishingPoleFishesAtTheLakeAndTheAxeStillCollects(string weapon, bool fishes)
    {
        Island();
        // Takes the chosen weapon and turns right for 45 frames toward the lake.
        Do("click Take " + weapon, "axis \"Mouse X\" 1", "frames 45", "axis \"Mouse X\" 0");
        // Swings at most 20 times, one second apart, and stops once two fish are held. With the
        // axe no fish come, so all 20 swings run.
        for (int i = 0; i < 20 && (Item("Fish") == null || Item("Fish").Info.count < 2); i++)
            Do("press Fire1", "wait 1");
        // The pole adds a Fish entry beside the knife, and the axe adds nothing.
        Assert.Equal(fishes ? 2 : 1, player.inventory.Items.Count);
        Assert.Equal(fishes ? 2 : 0, Item("Fish") == null ? 0 : Item("Fish").Info.count);
        // Turning back left for 45 frames to the stone shows the axe still collects after the
        // lake.
        Do("click Take Axe", "axis \"Mouse X\" -1", "frames 45", "axis \"Mouse X\" 0", "press Fire1", "wait 0.5");
        Assert.Equal(2, stone.useCountToDestroy);
    }

    [Fact]
    public void CollectedStonesMergeByNameAndTheInventoryShowsThem()
    {
        Island();
        Do("press Fire1", "wait 0.5", "press Fire1", "wait 0.5", "press Fire1", "wait 0.5");
        int first = Item("Stone").Info.count;
        // The 300 s wait comes before a second round of swings. Its stones join the same entry, so
        // only the knife and one Stone entry remain.
        Do("wait 300", "press Fire1", "wait 0.5", "press Fire1", "wait 0.5", "press Fire1", "wait 0.5", "click Inventory");
        Assert.Equal(2, player.inventory.Items.Count);
        Assert.True(Item("Stone").Info.count > first);
        // The inventory screen prints each item's name with its count on the next line.
        Assert.Contains("Name: \"Stone\"\n        Count: \"" + Item("Stone").Info.count + "\"", Screen());
    }

    [Theory]
    [InlineData(12, 12)]
    [InlineData(16, 18)]
    public void TheInventoryUiGrowsByThreePastTwelveAndShowsEveryItem(int items, int slots)
    {
        Island();
        // Starts at 1 because the knife already takes slot 0, so items counts the knife too.
        for (int i = 1; i < items; i++)
            player.inventory.Add(NewItem("Item " + i));
        Do("click Inventory");
        List<InventorySlotUI> ui = Find<InventoryContainerUI>("Inventory UI").uiSlots;
        // Twelve items fit the base twelve slots. Sixteen need two more rows of three, giving 18.
        Assert.Equal(slots, ui.Count);
        // The last added item sits in slot items - 1, e.g. 16 items put Item 15 in slot 15.
        Assert.Equal("Item " + (items - 1), ui[items - 1].itemName.text);
    }

    [Theory]
    [InlineData(3, 2)]
    [InlineData(15, 13)]
    [InlineData(13, 11)]
    public void RemovedItemsLeaveTheInventoryAndItsSlots(int items, int left)
    {
        Island();
        for (int i = 1; i < items; i++)
            player.inventory.Add(NewItem("Item " + i));
        Do("click Inventory");
        // gone holds the entries from index left to the end, e.g. 15 items with left 13 give Item
        // 13 and Item 14.
        List<InventoryItem> gone = player.inventory.Items.GetRange(left, items - left);
        // gone[0] is removed alone and then again inside the list, and the count must still end at
        // left.
        player.inventory.Remove(gone[0]);
        player.inventory.RemoveItems(gone);
        Do("click Inventory");
        List<InventorySlotUI> ui = Find<InventoryContainerUI>("Inventory UI").uiSlots;
        Assert.Equal(left, player.inventory.Items.Count);
        Assert.Equal("Item " + (left - 1), ui[left - 1].itemName.text);
        // Slots past the remaining items are emptied, not deleted, and the slot list still matches
        // the container's child count.
        Assert.Null(ui[left].Item);
        Assert.Equal(ui.Count, Find<InventoryContainerUI>("Inventory UI").transform.childCount);
        // Counts the name lines on the printed screen, one per remaining item.
        Assert.Equal(left, Screen().Split("  Name: \"").Length - 1);
    }

    [Fact]
    public void AMergedItemIsNotRemovedByItsOwnReference()
    {
        Island();
        // A new Knife merges into the existing stack, so removing this instance leaves that stack
        // at two.
        InventoryItem knife = NewItem("Knife");
        player.inventory.Add(knife);
        player.inventory.Remove(knife);
        Assert.Equal(2, Item("Knife").Info.count);
    }

    [Fact]
    public void PauseStopsThePlayerAndTheWolfAndUnpauseResumesThem()
    {
        Island();
        AnimalBase wolf = Find<AnimalBase>("Wolf");
        // Half a second after pausing, the wolf's position is recorded. A swing while paused must
        // neither move it nor hit the stone.
        Do("click Pause", "wait 0.5");
        Vector3 at = wolf.transform.position;
        Do("press Fire1", "wait 0.5");
        Assert.Equal(at, wolf.transform.position);
        // Pause shows as animator speed zero for both the player and the wolf.
        Assert.Equal(0, player.anim.speed);
        Assert.Equal(0, wolf.anim.speed);
        Assert.Equal(3, stone.useCountToDestroy);
        // The second Pause click unpauses, so this swing lands and the wolf moves again.
        Do("click Pause", "press Fire1", "wait 0.5");
        Assert.Equal(2, stone.useCountToDestroy);
        Assert.Equal(1, wolf.anim.speed);
        Assert.NotEqual(at, wolf.transform.position);
    }

    [Fact]
    public void TheDeerWandersToAPointOfItsPathWhileTheWolfHunts()
    {
        Island();
        AnimalBase deer = Find<AnimalBase>("Deer");
        Vector3 start = deer.transform.position;
        Do("wait 10");
        Assert.NotEqual(start, deer.transform.position);
        // The deer's destination is checked only by its height of 0.25.
        Assert.Equal(0.25f, deer.agent.destination.y);
        // The wolf's destination lies within 0.1 of the player, meaning it is chasing the player.
        Assert.True(Vector3.Distance(player.transform.position, Find<AnimalBase>("Wolf").agent.destination) < 0.1f);
    }

    [Fact]
    public void AnAnimalWithoutAnAnimatorHuntsItsTarget()
    {
        Island();
        // A bare GameObject has no Animator, so anim stays null while the hunt still sets the
        // destination.
        AnimalBase boar = new GameObject("Boar").AddComponent<AnimalBase>();
        boar.target = player.transform;
        Do("wait 0.5");
        Assert.Null(boar.anim);
        Assert.True(Vector3.Distance(player.transform.position, boar.agent.destination) < 0.1f);
    }

    [Fact]
    public void TheWolfFollowsThePlayerUntilItLosesItsTarget()
    {
        Island();
        AnimalBase wolf = Find<AnimalBase>("Wolf");
        // Vertical stays at -1 from here on, so the player keeps walking backward through the rest
        // of the test.
        Do("axis Vertical -1", "wait 0.5");
        Assert.True(Vector3.Distance(player.transform.position, wolf.agent.destination) < 0.1f);
        // With no target the destination freezes at its last value and ends more than one unit
        // behind the still-moving player.
        wolf.target = null;
        Do("wait 0.5");
        Vector3 last = wolf.agent.destination;
        Do("wait 0.5");
        Assert.Equal(last, wolf.agent.destination);
        Assert.True(Vector3.Distance(player.transform.position, last) > 1);
    }
}
