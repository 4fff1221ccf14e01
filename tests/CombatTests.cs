/*
 * Drives a loaded "game" scene through text input commands passed to Do, then checks combat
 * outcomes on hunted animals, their health bars, their spawners and the player's health. Animals
 * come in two kinds: Bot objects listed by BotController (goat at index 0, boar at index 1) and
 * BotSM objects listed by BotSMController (wolf at index 0, deer at index 1). Aim, WalkTo and
 * Until turn input into movement or waiting. Every axis they set is reset to 0 afterwards, so
 * later commands start from a still player. Each test calls Load first, so scene state does not
 * carry over between tests.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Play
{
    static PlayerController Pc { get { return GameManager.Instance.playerController; } }
    static BotController Bc { get { return GameManager.Instance.botController; } }
    /// <summary>
    /// Looked up again on every access, so each read reflects the current scene.
    /// </summary>
    static BotSMController Sc { get { return Object.FindObjectOfType<BotSMController>(); } }
    static Bot Goat { get { return Bc.bots[0].GetComponent<Bot>(); } }
    static Bot Boar { get { return Bc.bots[1].GetComponent<Bot>(); } }

    /// <summary>
    /// Invariant culture keeps the decimal point a dot in command strings on any locale. Up to
    /// three decimals are kept, so 12.34567 becomes "12.346".
    /// </summary>
    static string F(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// First throws if the player holds no stack of that type, so a missing stack fails the test
    /// instead of reading as zero.
    /// </summary>
    static int Amount(ResType t)
    {
        return InventoryController.Instance.playerItems.First(i => i.resType == t).amount;
    }

    static float Distance(Component c)
    {
        return Vector3.Distance(Pc.transform.position, c.transform.position);
    }

    // Turns the view onto a point with the mouse, in one frame.
    void Aim(Vector3 p)
    {
        // Yaw and pitch are measured from the camera's current Euler angles, and DeltaAngle keeps
        // each in -180..180, so the turn goes the short way. Both differences are halved before
        // being sent, and pitch is sent with the opposite sign. For example, a 30° yaw difference
        // sends "axis Mouse X 15" for one frame.
        Transform cam = Camera.main.transform;
        Vector3 look = Quaternion.LookRotation(p - cam.position).eulerAngles;
        float yaw = Mathf.DeltaAngle(cam.eulerAngles.y, look.y);
        float pitch = Mathf.DeltaAngle(cam.eulerAngles.x, look.x);
        Do("axis Mouse X " + F(yaw / 2), "axis Mouse Y " + F(-pitch / 2), "frames 1", "axis Mouse X 0", "axis Mouse Y 0");
    }

    /// <summary>
    /// Aims only once at the start, so a target that moves away is not followed. The walk stops
    /// after at most 1000 frames even if the player never gets within reach.
    /// </summary>
    void WalkTo(Component c, float within)
    {
        Aim(c.transform.position);
        Do("axis Vertical 1");
        for (int i = 0; i < 1000 && Distance(c) > within; i++)
            Do("frames 1");
        Do("axis Vertical 0");
    }

    // Runs frames until the condition holds, at most the given seconds.
    void Until(System.Func<bool> done, float seconds)
    {
        // Each pass runs one frame and the cap is seconds * 50 passes, so Until(..., 2) runs at
        // most 100 frames. The condition is checked before every frame, so a condition already
        // true runs none.
        for (int i = 0; i < seconds * 50 && !done(); i++)
            Do("frames 1");
    }

    // From (0, 11, -4) the rock is out of the line to the wolf.
    BotSM ShootTheWolf()
    {
        BotSM wolf = Sc.bots[0].GetComponent<BotSM>();
        // Cell 4 holds the bow in the starting inventory. Holding Vertical at -1 for a second
        // backs the player away before aiming.
        Do("click Inventory", "touch Cell 4 0.1", "axis Vertical -1", "wait 1", "axis Vertical 0");
        // Aiming 0.4 below the wolf's pivot is what the later checks expect: a hit that leaves the
        // wolf at 0.65 health and the arrow parented to it.
        Aim(wolf.transform.position + Vector3.down * 0.4f);
        Do("press Fire1");
        return wolf;
    }

    [Fact]
    public void KnifeKillsTheGoatForGoldMeatAndAKill()
    {
        Load("game");
        Bot goat = Goat;
        // Cell 6 holds the knife, so each swing uses the knife's force.
        Do("click Inventory", "touch Cell 6 0.1");
        // At most ten swings, re-aiming before each because the goat runs once hit. The 14 frames
        // between presses let the weapon cooldown pass.
        for (int i = 0; i < 10 && goat.health > 0; i++)
        {
            Aim(goat.transform.position);
            Do("press Fire1", "frames 14");
        }
        Assert.Equal(0, goat.health);
        Assert.Equal(100, Pc.player.gold);
        Assert.Equal(1, Pc.player.statKilled);
        // Five starting meat plus two from the kill gives 7.
        Assert.Equal(7, Amount(ResType.MEAT_18));
        Assert.DoesNotContain(goat.gameObject, Bc.bots);
        Assert.Equal(1, Bc.botNum);
        Assert.False(goat.bar.gameObject.activeSelf);
        Do("frames 6");
        // Unity's overloaded == reports a destroyed object as null, so this proves the goat object
        // is gone six frames after death, not only removed from the list.
        Assert.True(goat == null);
    }

    [Theory]
    [InlineData(true, 3)]
    [InlineData(false, 5)]
    public void KnifeInReachTakesItsForceShowsTheRestAndPanicsTheGoat(bool turn, int health)
    {
        Load("game");
        Bot goat = Goat;
        Do("click Inventory", "touch Cell 6 0.1");
        // Turning the view for 45 frames brings the goat into the knife's reach. Without it the
        // press hits nothing and the goat keeps 5 health. The knife's force is 2, so a hit leaves
        // 5 − 2 = 3.
        if (turn)
            Do("axis Mouse X -0.5", "frames 45", "axis Mouse X 0");
        Do("press Fire1");
        Assert.Equal(health, goat.health);
        Assert.Equal(health < 5, goat.isPanicState);
        // The bar fill is health / 5, so 3 health appears as "fill 0.60" and only a wounded goat
        // shows a bar.
        Assert.Equal(health < 5, Example.Host.Screen().Contains("Bar Progress:  fill " + (health / 5f).ToString("0.00", CultureInfo.InvariantCulture)));
        for (int i = 0; i < 90; i++)
        {
            Vector3 at = goat.transform.position;
            Do("frames 1");
            float step = (goat.transform.position - at).magnitude;
            // Each frame the goat either stands still or moves exactly speed × 0.02. A panicking
            // goat moves 3 × 0.02 = 0.06 and a calm one 2 × 0.02 = 0.04. Any other step means the
            // speed is wrong.
            Assert.True(step < 1e-4f || Mathf.Abs(step - (health < 5 ? 3 : 2) * 0.02f) < 1e-4f, "step " + step);
        }
        Do("wait 0.3");
        Assert.False(goat.bar.gameObject.activeSelf);
        Assert.Equal("Bot Canvas", goat.bar.transform.parent.name);
    }

    [Fact]
    public void BowArrowSticksIntoTheWolfWhoseBarHidesOutOfViewAndGoesAfterSevenSeconds()
    {
        Load("game");
        BotSM wolf = ShootTheWolf();
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        // The arrow's speed reaching 0 is how the test tells it has stopped flying.
        Until(() => arrow.speed == 0, 2);
        Assert.Equal(wolf.transform, arrow.transform.parent);
        Assert.False(arrow.GetComponent<TrailRenderer>().enabled);
        // The bow hit leaves the wolf at 65% health, which the bar also shows as fill 0.65.
        Assert.Equal(0.65f, wolf.HealthNormalized, 4);
        Assert.Contains("Bar Progress:  fill 0.65", Example.Host.Screen());
        // Turning 30 per frame for three frames takes the wolf out of view, and its bar must leave
        // the screen.
        Do("axis Mouse X 30", "frames 3", "axis Mouse X 0");
        Assert.DoesNotContain("Bar Progress", Example.Host.Screen());
        // The arrow still exists at 6.8 seconds and is destroyed by 7.0.
        Do("wait 6.8");
        Assert.True(arrow != null);
        Do("wait 0.2");
        Assert.True(arrow == null);
    }

    [Fact]
    public void BowRayKillsTheGoatInReachAndTheArrowStopsInTheGround()
    {
        Load("game");
        Bot goat = Goat;
        Do("click Inventory", "touch Cell 4 0.1");
        Aim(goat.transform.position);
        Do("press Fire1");
        // With the goat in reach the shot kills it at once, before the arrow object lands.
        Assert.Equal(0, goat.health);
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        Until(() => arrow.speed == 0, 2);
        // The arrow stops in the ground with no parent and its trail still on, unlike an arrow
        // stuck in a wolf.
        Assert.Null(arrow.transform.parent);
        Assert.True(arrow.GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void BoarRunsAtThePlayerBitesAndStandsWithinAttackRadius()
    {
        Load("game");
        Bot boar = Boar;
        Do("wait 3");
        WalkTo(boar, 15);
        // Waits up to 30 seconds for the first bite. One bite costs between 0.1 and 0.2 hp, with a
        // small float tolerance on each side.
        Until(() => Pc.player.hp < 1, 30);
        Assert.InRange(1 - Pc.player.hp, 0.1f - 1e-5f, 0.2f + 1e-5f);
        Assert.Equal(BotState.ATACK, boar.botState);
        Assert.True(Distance(boar) < boar.attackRadius);
        Vector3 at = boar.transform.position;
        // An attacking boar holds its position: four seconds later it has not moved at all.
        Do("wait 4");
        Assert.Equal(at, boar.transform.position);
        Aim(boar.transform.position);
        // No cell was tapped, so this is an unarmed hit. It must not make the boar panic or calm
        // it.
        Do("press Fire1");
        Assert.Equal(4, boar.health);
        Assert.False(boar.isPanicState);
        Assert.True(boar.isAgressive);
    }

    [Fact]
    public void BotControllerPlacesAnimalsInTheirHeightBandAndDropsFarOnes()
    {
        Load("game");
        GameObject[] start = Bc.bots.ToArray();
        // Waits up to 180 seconds for the controller to add a third animal. Single then asserts
        // that exactly one is new.
        Until(() => Bc.bots.Count > 2, 180);
        GameObject bot = Bc.bots.Except(start).Single();
        float y = bot.transform.position.y;
        // Rabbits must spawn between heights 8 and 15, and any other animal between 220 and 250.
        Assert.True(bot.name.StartsWith("Rabbit") ? y > 8 && y < 15 : y > 220 && y < 250, bot.name + " at " + y);
        Assert.Equal(3, Bc.botNum);
        // Squared distance is compared against the squared delete radius, which avoids a square
        // root. An animal past that radius must be destroyed within 5.3 seconds, and a near one
        // must stay.
        bool far = (bot.transform.position - Pc.transform.position).sqrMagnitude > Bc.DELETE_RADIUS_SQR;
        Do("wait 5.3");
        Assert.Equal(far, bot == null);
        Assert.Equal(Bc.bots.Count, Bc.botNum);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeerShotDeadIdleOrWalkingPaysGoldAndMeatStaysDownAndIsGone(bool walking)
    {
        Load("game");
        BotSM deer = Sc.bots[1].GetComponent<BotSM>();
        GameObject go = deer.gameObject;
        // Equips the bow from cell 4, then strafes left half a second and walks forward 1.25
        // seconds to get a line on the deer.
        Do("click Inventory", "touch Cell 4 0.1", "axis Horizontal -1", "wait 0.5", "axis Horizontal 0", "axis Vertical 1", "wait 1.25", "axis Vertical 0");
        Vector3 start = deer.transform.position;
        for (int i = 0; i < 600 && deer.HealthNormalized > 0; i++)
        {
            Vector3 at = deer.transform.position;
            Do("frames 1");
            bool moving = at != deer.transform.position;
            // Once the deer is under half health, the finishing shot waits until the deer's motion
            // matches walking. One case therefore kills it idle and the other while it walks.
            if (deer.HealthNormalized < 0.5f && moving != walking)
                continue;
            // A moving deer is led along its facing by distance × 3 / 35, so at 35 units the aim
            // is 3 units ahead. A still deer is aimed at directly.
            Aim(deer.transform.position + (moving ? deer.transform.forward * Distance(deer) * 3 / 35 : Vector3.zero));
            Do("press Fire1", "wait 1");
        }
        Assert.NotEqual(start, deer.transform.position);
        Assert.Equal(0, deer.HealthNormalized);
        Assert.Equal(80, Pc.player.gold);
        Assert.Equal(1, Pc.player.statKilled);
        // Five starting meat plus three from the deer gives 8.
        Assert.Equal(8, Amount(ResType.MEAT_18));
        Assert.Equal(Bc.bots.Count, Bc.botNum);
        Assert.DoesNotContain("Bar Progress", Example.Host.Screen());
        Vector3 dead = deer.transform.position;
        Do("wait 1.5");
        // The body stays where it fell for 1.5 seconds, is destroyed within 2 more, and leaves the
        // controller's list within a further 5.
        Assert.Equal(dead, deer.transform.position);
        Until(() => deer == null, 2);
        Assert.True(deer == null);
        Do("wait 5");
        Assert.DoesNotContain(go, Sc.bots);
    }

    [Fact]
    public void BotSMIdlesThreeSecondsAtLeastThenWalksOff()
    {
        Load("game");
        BotSM deer = Sc.bots[1].GetComponent<BotSM>();
        Vector3 start = deer.transform.position;
        Do("wait 2.9");
        // The deer must stand still for at least 2.9 seconds and be moving by 7.1.
        Assert.Equal(start, deer.transform.position);
        Do("wait 4.2");
        Assert.NotEqual(start, deer.transform.position);
        Vector3 from = start, at = start;
        for (int k = 0; k < 4; k++)
        {
            // C# evaluates the left operand first, so this compares the previous position with the
            // new one while storing it. The condition holds once the deer stops between frames.
            // Each leg must cover more than 8.8 units.
            Until(() => at == (at = deer.transform.position), 20);
            Assert.True(Vector3.Distance(from, at) > 8.8f, k + " walked to " + at);
            from = at;
            // The same trick in reverse waits up to 10 seconds for the deer to start its next leg.
            Until(() => at != (at = deer.transform.position), 10);
            Do("frames 1");
        }
    }

    [Fact]
    public void BotSMControllerPlacesAnimalsOnIslandGroundAndDeletesFarOnes()
    {
        Load("game");
        BotSMController sc = Sc;
        BotSM[] start = Object.FindObjectsOfType<BotSM>();
        // Animals added after loading are found as BotSM objects that were not in the starting
        // snapshot.
        System.Func<BotSM[]> added = () => Object.FindObjectsOfType<BotSM>().Except(start).ToArray();
        // Waits up to a minute until at least one added animal is missing from the controller's
        // list, which is how a far one shows up.
        Until(() => added().Any(b => !sc.bots.Contains(b.gameObject)), 60);
        foreach (BotSM b in added())
        {
            Assert.Equal(10.1f, b.transform.position.y, 3);
            // An added animal is left out of the list exactly when it lies beyond the delete
            // radius.
            Assert.Equal((b.transform.position - Pc.transform.position).sqrMagnitude > sc.DELETE_RADIUS_SQR, !sc.bots.Contains(b.gameObject));
        }
        BotSM far = added().First(b => !sc.bots.Contains(b.gameObject));
        Do("wait 3.1");
        // The unlisted far animal must be destroyed within 3.1 seconds.
        Assert.True(far == null);
    }

    [Fact]
    public void CampfireCalmsTheChargingBoar()
    {
        Load("game");
        Bot boar = Boar;
        WalkTo(boar, 15);
        // Cell 5 holds campfires. Looking down for one frame puts the preview on the ground before
        // the press places it.
        Do("click Inventory", "touch Cell 5 0.1", "axis Mouse Y -7", "frames 1", "axis Mouse Y 0", "frames 2", "press Fire1");
        // Three starting campfires minus the one placed leaves 2.
        Assert.Equal(2, Amount(ResType.CAMPFIRE_04));
        Until(() => !boar.isAgressive, 10);
        Assert.True(boar.isPanicState && !boar.isAgressive);
        // Twenty seconds later the calmed boar has not bitten, so hp stays at 1.
        Do("wait 20");
        Assert.Equal(1, Pc.player.hp);
    }

    [Fact]
    public void WolfBitesFlashTheScreenStartTheHeartbeatAndKill()
    {
        Load("game");
        // ShootTheWolf leaves the inventory open, so the later cell tap works without opening it
        // again.
        ShootTheWolf();
        AudioSource beat = GameManager.Instance.sndHeartbeat;
        float hp = 1;
        bool drank = false;
        for (int i = 0; i < 2500 && hp > 0; i++)
        {
            Do("frames 1");
            // Only frames where hp changed are checked. Each bite must flash the hit screen and
            // cost at most 0.15.
            if (Pc.player.hp == hp)
                continue;
            Assert.True(Pc.hitScreen.activeSelf);
            Assert.InRange(hp - Pc.player.hp, 0, 0.15f + 1e-5f);
            hp = Pc.player.hp;
            // The heartbeat plays only while hp is between 0 and 0.5, exclusive.
            Assert.Equal(hp < 0.5f && hp > 0, beat.isPlaying);
            if (hp < 0.5f && !drank)
            {
                drank = true;
                // The first time hp drops below half, cell 3 (health potion) is used once. It must
                // lift hp above 0.5 and stop the heartbeat, and hp is re-read so the next bite is
                // measured from there.
                Do("touch Cell 3 0.1", "frames 20");
                Assert.True(Pc.player.hp > 0.5f);
                Assert.False(beat.isPlaying);
                hp = Pc.player.hp;
            }
        }
        // The loop ends at 0 hp or after 2500 frames. Death must show the death screen, and the
        // hit screen must clear within three frames.
        Assert.Equal(0, Pc.player.hp);
        Assert.True(GameManager.Instance.deathScreen.activeSelf);
        Do("frames 3");
        Assert.False(Pc.hitScreen.activeSelf);
    }

    [Fact]
    public void WolfHealthBarShowsAgainWhenTheWolfComesBackIntoView()
    {
        Load("game");
        BotSM wolf = ShootTheWolf();
        Until(() => wolf.HealthNormalized < 1, 2);
        // Turning away and back by equal amounts brings the wolf into view again, and its bar must
        // return with the same fill.
        Do("axis Mouse X 30", "frames 3", "axis Mouse X -30", "frames 3", "axis Mouse X 0");
        Assert.Contains("Bar Progress:  fill 0.65", Example.Host.Screen());
    }

    [Fact]
    public void AWolfAtACampfireBitesOn()
    {
        Load("game");
        BotSM wolf = ShootTheWolf();
        Until(() => wolf.HealthNormalized < 1, 2);
        // Placing a campfire does not stop a wounded wolf: a bite must still land within 10
        // seconds.
        Do("touch Cell 5 0.1", "axis Mouse Y -7", "frames 1", "axis Mouse Y 0", "frames 2", "press Fire1");
        Until(() => Pc.player.hp < 1, 10);
        Assert.True(Pc.player.hp < 1);
    }

    [Fact]
    public void AnimalsAppearFiftyUnitsOffAndTheWolfDoesNotCircleTheStart()
    {
        Load("game");
        BotSM wolf = Sc.bots[0].GetComponent<BotSM>();
        // Animals in either controller's list at the start are skipped, so only later spawns are
        // checked.
        var seen = Sc.bots.Concat(Bc.bots).ToList();
        for (int i = 0; i < 3000; i++)
        {
            Do("frames 1");
            foreach (GameObject b in Sc.bots.Concat(Bc.bots).Except(seen).ToList())
            {
                Vector3 d = b.transform.position - Pc.transform.position;
                // Only the horizontal x/z distance is checked, since spawn heights differ. Each
                // new animal must appear more than 49.9 units away.
                Assert.True(new Vector2(d.x, d.z).magnitude > 49.9f, b.name + " at " + d);
                seen.Add(b);
            }
        }
        // After 3000 frames the wolf must not be standing within 3 units of the player.
        Assert.True(Distance(wolf) > 3, "wolf at " + wolf.transform.position);
    }

    [Fact]
    public void BotSMFacesATargetAcrossNorthOnly()
    {
        Load("game");
        BotSM wolf = Sc.bots[0].GetComponent<BotSM>();
        // Facing yaw −2, a target due forward (north) lies close to the facing, while one due
        // right does not.
        wolf.transform.rotation = Quaternion.Euler(0, -2, 0);
        Assert.True(wolf.TargerNearRotation(wolf.transform.position + Vector3.forward));
        Assert.False(wolf.TargerNearRotation(wolf.transform.position + Vector3.right));
    }
}
