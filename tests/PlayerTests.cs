/*
 * Checks the game scene's player through GameManager's player controller. It covers energy, food
 * and HP over time, walking, looking, jumping and running with their button cooldowns, the action
 * button, gold and levels, the stats panel, the clock and bed, the boat, the toilet timer and
 * scene props around the player. A button counts as greyed when its image's red channel is below
 * 0.6. The helpers chain typed commands into routines that tests reuse before checking values:
 * taking the axe, chopping the tree, building a bed and boarding the boat.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    /// <summary>
    /// Read on each use, so it follows the GameManager of whichever scene is loaded.
    /// </summary>
    static PlayerController PC { get { return GameManager.Instance.playerController; } }
    static PlayerProfile P { get { return PC.player; } }

    static bool Grey(string button)
    {
        return Find<Image>(button).color.r < 0.6f;
    }

    static string Stat(string name)
    {
        return Find<Text>("Stat " + name).text;
    }

    // The axe in hand, turned to face away from the tree.
    void TakeAxeFacingAway()
    {
        // Touching Cell 0 for 0.1 s selects it, and 90 frames of Mouse X at 1 turn the view.
        Do("click Inventory", "touch \"Cell 0\" 0.1", "axis \"Mouse X\" 1", "frames 90", "axis \"Mouse X\" 0");
    }

    void ChopTheTree()
    {
        // The final wait is short, so the gold may still be on its way when this returns.
        Do("click Inventory", "touch \"Cell 0\" 0.1", "press Fire1", "wait 0.6", "press Fire1", "wait 0.6", "press Fire1", "wait 0.2");
    }

    // Built ahead from the inventory's Bed cell, looking down at the ground: the player stands in its trigger.
    void BuildABed()
    {
        // Mouse Y at -1 for 15 frames tilts the view to the ground before Fire1 places the bed;
        // two frames follow the placement.
        Do("click Inventory", "touch \"Cell 1\" 0.1", "axis \"Mouse Y\" -1", "frames 15", "axis \"Mouse Y\" 0", "press Fire1", "frames 2");
    }

    Boat BoardTheBoat()
    {
        Boat boat = Find<Boat>("Boat");
        Do("axis Vertical -1");
        // Walks backward for up to 300 frames until the boat reports isUsing, then releases the
        // axis. The assert fails if boarding never happens.
        for (int i = 0; i < 300 && !boat.isUsing; i++)
            Do("frames 1");
        Do("axis Vertical 0");
        Assert.True(boat.isUsing);
        return boat;
    }

    [Fact]
    public void EnergyDrainsOnTheMoveAndRecoversStillWhileFoodFallsEveryTwoSeconds()
    {
        Load("game");
        // After 2.1 s of walking, energy sits near 0.99 and food has dropped once, by 0.01, at the
        // two-second tick.
        Do("axis Vertical 1", "wait 2.1");
        Assert.InRange(P.energy, 0.9885f, 0.9905f);
        Assert.Equal(0.99f, P.food, 4);
        Assert.Equal(0.99f, PC.barFood.fillAmount, 4);
        float moving = P.energy;
        Do("axis Vertical 0", "wait 0.3");
        // 0.3 s standing still recovers about 0.006 energy, roughly 0.02 a second.
        Assert.InRange(P.energy - moving, 0.0055f, 0.0065f);
        Do("frames 20");
        // The bar catches up within 20 frames and may trail the value by up to 0.01.
        Assert.InRange(PC.barEnergy.fillAmount, P.energy - 0.01f, P.energy + 0.001f);
    }

    [Fact]
    public void StarvingCostsHalfTheHungerSpeedEachTickUntilDeath()
    {
        Load("game");
        // With food at 0, each tick costs 0.005 HP, half the 0.01 food drop: 0.5 becomes 0.495.
        P.food = 0;
        P.hp = 0.5f;
        Do("wait 2.1");
        Assert.Equal(0.495f, P.hp, 4);
        Assert.Equal(0f, P.food);
        Assert.True(GameManager.Instance.sndHeartbeat.isPlaying);
        // 0.004 is less than one tick's 0.005, and HP must land exactly on zero, not below it.
        P.hp = 0.004f;
        Do("wait 2.1");
        Assert.Equal(0f, P.hp);
        Assert.Equal(0f, PC.barHP.fillAmount);
        // Death shows its screen and stops the heartbeat that starving started.
        Assert.True(GameManager.Instance.deathScreen.activeSelf);
        Assert.False(GameManager.Instance.sndHeartbeat.isPlaying);
    }

    [Fact]
    public void AxesWalkIntoAndOutOfTheWaterAndTheMouseTurnsAndTilts()
    {
        Load("game");
        AudioSource steps = PC.rfpController.stepSound;
        // 1.5 s at Horizontal -1 puts the player near x = -6, in the water, which switches the
        // step clip.
        Do("axis Horizontal -1", "wait 1.5");
        Assert.InRange(PC.transform.position.x, -6.1f, -5.9f);
        Assert.Equal("Water Steps", steps.clip.name);
        Do("axis Horizontal 1", "wait 1.5", "axis Horizontal 0");
        Assert.Equal("Steps", steps.clip.name);
        Do("axis \"Mouse X\" 1", "frames 10", "axis \"Mouse X\" 0");
        // Ten frames of Mouse X at 1 turn the body 20 degrees, 2 degrees a frame.
        Assert.Equal(20f, PC.transform.eulerAngles.y, 2);
        Transform cam = PC.playerCamera.transform;
        Do("axis \"Mouse Y\" 1", "frames 50");
        // Looking up stops at 345, a 15 degree limit, though 50 frames would turn further.
        Assert.Equal(345f, cam.eulerAngles.x, 2);
        Do("axis \"Mouse Y\" -1", "frames 100", "axis \"Mouse Y\" 0");
        // Looking down stops where forward.y equals -sin 60°, a 60 degree limit, and the tilt
        // leaves the body's 20 degree yaw alone.
        Assert.Equal(-(float)System.Math.Sin(System.Math.PI / 3), cam.forward.y, 4);
        Assert.Equal(20f, PC.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void JumpCostsTheMinimumEnergyAndGreysTheButtonForThreeSeconds()
    {
        Load("game");
        Do("press Jump");
        // A jump costs 0.05, the minimum energy, leaving 0.95.
        Assert.InRange(P.energy, 0.949f, 0.951f);
        Assert.True(GameManager.Instance.sndJump.isPlaying);
        Assert.True(Grey("Jump Button"));
        Do("frames 10");
        // Ten frames in, the player is above 11.5, having left the ground at 11.
        Assert.True(PC.transform.position.y > 11.5f);
        Do("wait 2.7");
        // The button is still grey after the ten frames and 2.7 s, and lit again after 0.4 s more.
        Assert.True(Grey("Jump Button"));
        Do("wait 0.4");
        Assert.False(Grey("Jump Button"));
        Assert.Equal(11f, PC.transform.position.y, 3);
    }

    // Energy at the minimum, under it, and off the island's edge in the air.
    [Theory]
    [InlineData(0.05f, false)]
    [InlineData(0.04f, false)]
    [InlineData(1f, true)]
    public void JumpIsRefusedWithoutEnergyAboveTheMinimumOrGround(float energy, bool walkOffTheEdge)
    {
        Load("game");
        if (walkOffTheEdge)
            Do("axis Vertical -1", "wait 2.8");
        P.energy = energy;
        float before = P.energy;
        float y = PC.transform.position.y;
        Do("press Jump");
        Assert.False(GameManager.Instance.sndJump.isPlaying);
        // A refused jump spends no energy and does not raise the player.
        Assert.InRange(P.energy, before - 0.001f, before + 0.001f);
        Assert.True(PC.transform.position.y <= y);
        // Only energy below 0.05 greys the button. At exactly 0.05 the jump is refused with the
        // button lit, as it is in the air at full energy.
        Assert.Equal(energy < 0.05f, Grey("Jump Button"));
    }

    [Fact]
    public void ShiftSpendsHalfTheEnergyOnARunAndGreysTheButtonForThreeSeconds()
    {
        Load("game");
        Do("press Shift");
        // A run halves energy from 1 to about 0.5.
        Assert.InRange(P.energy, 0.5f, 0.502f);
        Assert.True(Grey("Run Button"));
        Do("wait 3.1");
        Assert.False(Grey("Run Button"));
    }

    // Pressed again while the cooldown runs, and with energy under minEnergyToRun.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShiftIsRefusedDuringTheCooldownOrWithTooLittleEnergy(bool again)
    {
        Load("game");
        // One case presses again 1 s into the three-second cooldown; the other sets energy to
        // 0.04.
        if (again)
            Do("press Shift", "wait 1");
        else
            P.energy = 0.04f;
        Do("frames 1");
        float before = P.energy;
        Do("press Shift");
        // Energy may creep up from recovery, but no run cost is taken.
        Assert.InRange(P.energy, before, before + 0.001f);
        Assert.True(Grey("Run Button"));
    }

    [Fact]
    public void ActionButtonGreysUnderTheWeaponsEnergyAndLightsInBuildMode()
    {
        Load("game");
        TakeAxeFacingAway();
        // Running first halves the energy, so the swings reach the 0.05 minimum within 30 tries.
        Do("press Shift");
        for (int i = 0; i < 30 && P.energy >= 0.05f; i++)
            Do("press Fire1", "wait 0.5");
        Assert.True(P.energy < 0.05f);
        Assert.True(Grey("Action Button"));
        float low = P.energy;
        // A refused swing spends nothing, so energy keeps recovering.
        Do("press Fire1");
        Assert.True(P.energy > low);
        // One second of recovery brings energy back to where the button lights.
        Do("wait 1");
        Assert.False(Grey("Action Button"));
        // A swing spends energy again and greys the button.
        Do("press Fire1", "wait 0.6");
        Assert.True(Grey("Action Button"));
        // Selecting Cell 1 enters build mode, where the button lights with the Build sprite even
        // under 0.05 energy.
        Do("click Inventory", "touch \"Cell 1\" 0.1", "frames 2");
        Assert.True(P.energy < 0.05f);
        Assert.False(Grey("Action Button"));
        Assert.Equal("Build", Find<Image>("Action Button").sprite.name);
    }

    [Fact]
    public void CuttingATreePaysGoldThatShakesTheGoldText()
    {
        Load("game");
        Transform panel = GameObject.Find("Gold Panel").transform;
        ChopTheTree();
        // Polls up to 20 frames because gold can arrive a few frames after the last swing.
        for (int i = 0; i < 20 && P.gold == 0; i++)
            Do("frames 1");
        Do("frames 1");
        // A tree pays 10 to 25 gold. The panel scales above 1 on payment and is back to exactly
        // one within 0.5 s.
        Assert.InRange(P.gold, 10, 25);
        Assert.Equal(P.gold.ToString(), PC.txtGold.text);
        Assert.True(panel.localScale.x > 1.01f);
        Assert.Equal("0", PC.txtXP.text);
        Do("wait 0.5");
        Assert.Equal(Vector3.one, panel.localScale);
        Assert.False(GameManager.Instance.lvlUpScreen.activeSelf);
    }

    [Theory]
    [InlineData(499, "499", "0")]
    [InlineData(1234567, "1,234,567", "2469")]
    public void GoldTextGroupsThreeDigitsAndANewLevelSlowsTimeUntilClosed(int gold, string text, string level)
    {
        Load("game");
        // Gold text uses comma grouping: 1234567 gold shows as 1,234,567 and reaches level 2469,
        // while 499 stays at level 0.
        PC.AddGold(gold);
        Assert.Equal(text, PC.txtGold.text);
        Assert.Equal(level, PC.txtXP.text);
        bool up = level != "0";
        Assert.Equal(up, GameManager.Instance.lvlUpScreen.activeSelf);
        // A new level opens its screen and sets the time scale to 0.1 until Close Level Up
        // restores 1.
        Assert.Equal(up ? 0.1f : 1f, Time.timeScale);
        if (up)
        {
            Do("click Close Level Up");
            Assert.Equal(1f, Time.timeScale);
            // One more gold without a new level does not reopen the screen.
            PC.AddGold(1);
            Assert.False(GameManager.Instance.lvlUpScreen.activeSelf);
        }
    }

    [Fact]
    public void PlayerPanelShowsTheBodyTheGoldAndTheStats()
    {
        Load("game");
        ChopTheTree();
        // After the chop, walking back 1.51 s counts 6 m, and the waits bring Survived to 1 hour.
        Do("axis Vertical -1", "wait 1.51", "axis Vertical 0", "wait 8", "click Player Info");
        Assert.Equal("100%", Stat("HP"));
        Assert.Equal((int)(P.energy * 100) + "%", Stat("Energy"));
        Assert.Equal("95%", Stat("Food"));
        Assert.Equal("0", Stat("Level"));
        Assert.Equal(P.gold.ToString(), Stat("Gold"));
        Assert.Equal("1 hours", Stat("Survived"));
        Assert.Equal("0", Stat("Killed"));
        Assert.Equal("0", Stat("Crafted"));
        Assert.Equal("6 m", Stat("Walked"));
        Assert.Equal("1", Stat("Trees"));
        Assert.Equal("0", Stat("Ore"));
        Do("click Close Player Info");
        Assert.False(GameManager.Instance.panelPlayerInfo.activeSelf);
    }

    [Fact]
    public void PanelShowsHoursModulo24AndCountsNoMetresForAJump()
    {
        Load("game");
        // 30.5 hours show as 6, the whole hours modulo 24.
        P.statTimerH = 30.5f;
        // A jump in place with 1.5 s to land walks 0 m.
        Do("press Jump", "wait 1.5", "click Player Info");
        Assert.Equal("6 hours", Stat("Survived"));
        Assert.Equal("0 m", Stat("Walked"));
    }

    [Fact]
    public void HourAdvancesAndSleepingInABedSkipsToMorningWithAnAdvert()
    {
        Load("game");
        WeatherController weather = PC.weatherController;
        Do("wait 10");
        // Ten seconds bring the clock to about 9, with the sun at 45 degrees.
        Assert.Equal(9f, weather.hour, 1);
        Assert.Equal(45f, weather.sun.transform.eulerAngles.x, 0);
        BuildABed();
        Assert.True(GameManager.Instance.useButtonObject.activeSelf);
        // Sleeping sets the hour to 6 and prints an advert line.
        Do("click Use Button");
        Assert.Equal(6f, weather.hour, 1);
        Assert.Contains("[Advertisement]", Output);
        // Walking out of the bed trigger hides the Use button.
        Do("axis Vertical -1", "wait 1", "axis Vertical 0", "frames 2");
        Assert.False(GameManager.Instance.useButtonObject.activeSelf);
    }

    [Fact]
    public void ReenteringTheBedTriggerSleepsOncePerPress()
    {
        Load("game");
        BuildABed();
        // Leaves and re-enters the bed trigger twice before a single press.
        for (int i = 0; i < 2; i++)
            Do("axis Vertical -1", "wait 1", "axis Vertical 1", "wait 1", "axis Vertical 0", "frames 2");
        Assert.True(GameManager.Instance.useButtonObject.activeSelf);
        Do("click Use Button");
        // The console collapses a repeated advert into one line and a count.
        string[] lines = Output.Split('\n');
        int ad = System.Array.FindIndex(lines, l => l.StartsWith("[Advertisement]"));
        // Exactly one advert line, with no repeat count after it, shows that one press sleeps
        // once.
        Assert.Equal(-1, System.Array.FindIndex(lines, ad + 1, l => l.StartsWith("[Advertisement]")));
        Assert.DoesNotContain("repeated", lines[ad + 1]);
    }

    [Fact]
    public void HourWrapsAtMidnight()
    {
        Load("game");
        // From 23.99, one second wraps the hour past 24 to between 0.08 and 0.1.
        PC.weatherController.hour = 23.99f;
        Do("wait 1");
        Assert.InRange(PC.weatherController.hour, 0.08f, 0.1f);
    }

    [Fact]
    public void WalkingOntoTheBoatSeatsThePlayerWhoSteersItAndJumpsOff()
    {
        Load("game");
        Boat boat = BoardTheBoat();
        // Boarding parents the player to the boat and turns the blockers off; jumping off undoes
        // both.
        Assert.Same(boat.transform, PC.transform.parent);
        Assert.True(PC.rfpController.in_boat);
        Assert.False(boat.blockers.activeSelf);
        Vector3 start = boat.transform.position;
        Do("axis Vertical 1", "axis Horizontal 1", "wait 3");
        // Full forward and right inputs reach speed 2 and a turn rate of 45.
        Assert.Equal(2f, boat.speed, 3);
        Assert.Equal(45f, boat.rSpeed, 3);
        Assert.True((boat.transform.position - start).magnitude > 2);
        // The seated player stays at local (0, 1.25, 0) while the boat moves.
        Assert.Equal(new Vector3(0, 1.25f, 0), PC.transform.localPosition);
        Do("axis Vertical 0", "axis Horizontal 0");
        // low starts at 0 and high at -1 so the bobbing extremes replace them.
        float low = 0, high = -1;
        for (int i = 0; i < 250; i++)
        {
            Do("frames 1");
            low = System.Math.Min(low, boat.transform.position.y);
            high = System.Math.Max(high, boat.transform.position.y);
        }
        // With no input the boat coasts to a stop while bobbing between about -0.35 and -0.15.
        Assert.True(boat.speed < 0.01f && boat.rSpeed < 0.1f);
        Assert.InRange(low, -0.351f, -0.34f);
        Assert.InRange(high, -0.16f, -0.149f);
        Do("press Jump");
        Assert.Null(PC.transform.parent);
        Assert.False(PC.rfpController.in_boat);
        Assert.False(boat.isUsing);
        Assert.True(boat.blockers.activeSelf);
    }

    // The drive axis is cubed: half input gives an eighth, under the quarter where speed decays.
    [Theory]
    [InlineData(-1f, -2f)]
    [InlineData(0.5f, 0.2f)]
    public void BoatSpeedFollowsTheCubedAxisCappedAtTwo(float axis, float speed)
    {
        Load("game");
        Boat boat = BoardTheBoat();
        // Invariant culture keeps the decimal point in the command, e.g. 0.5 and not 0,5.
        Do("axis Vertical " + axis.ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 5");
        // Compared at one decimal place: -1 reaches the cap of -2, and 0.5 settles near 0.2.
        Assert.Equal(speed, boat.speed, 1);
    }

    [Fact]
    public void ToiletEmptiesOverFiveMinutesRefillsOnlyEmptyAndBlinksAfterwards()
    {
        Load("game");
        Image fill = Find<Image>("Toilet Fill"), blink = Find<Image>("Toilet Blink");
        // At 150 s, half of five minutes, the fill reads 0.5, and the click does not refill it.
        Do("wait 150", "click Toilet");
        Assert.Equal(0.5f, fill.fillAmount, 2);
        // 150.1 s more empties it, and the blink stays white for the next 100 frames.
        Do("wait 150.1");
        Assert.Equal(0f, fill.fillAmount);
        for (int i = 0; i < 100; i++)
        {
            Do("frames 1");
            Assert.Equal(Color.white, blink.color);
        }
        // Refilling from empty gives a full bar.
        Do("click Toilet");
        Assert.True(fill.fillAmount > 0.99f);
        // Another 300 s empties it again, and the blink must turn clear at least once within 100
        // frames.
        Do("wait 300");
        bool blinked = false;
        for (int i = 0; i < 100; i++)
        {
            Do("frames 1");
            blinked |= blink.color == Color.clear;
        }
        Assert.Equal(0f, fill.fillAmount);
        Assert.True(blinked);
    }

    [Fact]
    public void AroundThePlayerMapCameraFallingRockArrowPalmsAndWind()
    {
        Load("game");
        Transform map = GameObject.Find("Map Camera").transform;
        Transform cam = PC.playerCamera.transform;
        Transform arrow = GameObject.Find("Hint Arrow").transform;
        Do("axis Horizontal 1");
        // The extremes start at 2 and 0, so the loop records the arrow's pulse, expected from
        // about 0.8 to 1.2.
        float small = 2, big = 0;
        bool shook = false;
        for (int i = 0; i < 200; i++)
        {
            Do("frames 1");
            small = System.Math.Min(small, arrow.localScale.x);
            big = System.Math.Max(big, arrow.localScale.x);
            // The shake is counted only once the falling rock is gone and the camera is off its
            // rest position.
            shook |= GameObject.Find("Falling Rock") == null && cam.localPosition != new Vector3(0, 0.6f, 0);
        }
        Do("axis Horizontal 0", "frames 1");
        // The map camera sits 300 units straight above the player.
        Assert.Equal(PC.transform.position + 300 * Vector3.up, map.position);
        Assert.Null(GameObject.Find("Falling Rock"));
        Assert.True(shook);
        Assert.Equal(new Vector3(0, 0.6f, 0), cam.localPosition);
        Assert.InRange(small, 0.799f, 0.81f);
        Assert.InRange(big, 1.19f, 1.201f);

        Transform palms = GameObject.Find("Palms").transform;
        // AddPrefab gives each spot a Palm Leaves clone as its first child, at the spot's
        // position.
        palms.GetComponent<AutoAdd>().AddPrefab();
        for (int i = 0; i < palms.childCount; i++)
        {
            Transform spot = palms.GetChild(i);
            Assert.Equal("Palm Leaves(Clone)", spot.GetChild(0).name);
            Assert.Equal(spot.position, spot.GetChild(0).position);
        }

        AudioSource wind = Find<AudioSource>("Wind");
        // Waits up to 300 s for the wind source to turn on.
        for (int i = 0; i < 300 && !wind.enabled; i++)
            Do("wait 1");
        Assert.True(wind.enabled);
        Do("wait 5");
        // Volume lies between 0.1 and 0.4 five seconds in and reaches 0.5 six seconds later, so it
        // fades in.
        Assert.InRange(wind.volume, 0.1f, 0.4f);
        Do("wait 6");
        Assert.Equal(0.5f, wind.volume);
    }
}
