/*
 * Checks the menu and intro scenes: starting and loading a game, the save flag that gates Load,
 * the links the menu opens, the intro's timed sequence and its skip, camera cull distances, and
 * the intro boat's motion. Opened links are read from the console output, where each appears as an
 * [OpenURL] line ending in a newline. LoadMenu lets a test change the social panel between the
 * scene load and its first frame. Sail steps the boat frame by frame to measure its speed and
 * rocking.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;
using VelneTix.Utilites;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Name of the active scene, read after commands to see whether a load happened.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    // Builds the menu and sets up the social panel before its Start, as another script would.
    static GMSocialButtons LoadMenu(System.Action<GMSocialButtons> set)
    {
        SceneManager.LoadScene("menu");
        GMSocialButtons s = Find<GMSocialButtons>("Social Panel");
        set(s);
        Engine.Frame();
        return s;
    }

    [Fact]
    public void NewGameSetsNewgameShowsLoadingAndLoadsGame()
    {
        Load("menu");
        GameObject loading = Find<ManuManager>("ManuManager").loadingText;
        Assert.False(loading.activeSelf);
        Do("click New game");
        // newgame is 1 for a fresh start; Load sets it to 0, as the next test checks.
        Assert.Equal(1, PlayerPrefs.GetInt("newgame"));
        Assert.True(loading.activeSelf);
        Assert.Equal("game", Scene);
    }

    static string Items()
    {
        // Sorted by text so the comparison does not depend on inventory order.
        return string.Join(",", InventoryController.Instance.playerItems.Select(i => i.ToString()).OrderBy(i => i));
    }

    [Fact]
    public void AGameLeftIsSavedLoadGivesItsItemsAndNewGameTheKit()
    {
        Load("menu");
        Do("click Survival");
        // Prefs were wiped by the constructor, so no save exists yet and Load stays hidden.
        Assert.False(Find<ManuManager>("ManuManager").loadButton.activeSelf);
        // Touches the first inventory cell and swings three times, which adds FIBER_08 to the
        // items.
        Do("click New game", "click Inventory", "touch Cell 0 0.1", "press Fire1", "wait 0.6", "press Fire1", "wait 0.6", "press Fire1", "wait 1");
        string left = Items();
        Assert.Contains("FIBER_08", left);
        // Quitting saves the game, so loading it back must give the same sorted item list.
        Engine.Quit();
        Load("menu");
        GameObject loading = Find<ManuManager>("ManuManager").loadingText;
        Do("click Survival", "click Load", "frames 1");
        Assert.Equal(0, PlayerPrefs.GetInt("newgame"));
        Assert.True(loading.activeSelf);
        Assert.Equal("game", Scene);
        Assert.Equal(left, Items());
        Load("menu");
        Do("click New game", "frames 1");
        // New game ignores the save and gives this fixed starting kit.
        Assert.Equal("AXE_00 x1,BED_01 x3,BOW_02 x1,BOX_03 x20,CAMPFIRE_04 x3,HEALTH_POTION_15 x5,KNIFE_16 x1,MEAT_18 x5,STONE_26 x10,TIMBER_30 x12", Items());
    }

    [Fact]
    public void WithoutASaveLoadIsHiddenAndDoesNothing()
    {
        // haveSave is 1 when the menu loads and 0 when Load is clicked, so the button checks the
        // flag at click time and does nothing.
        PlayerPrefs.SetInt("haveSave", 1);
        Load("menu");
        ManuManager menu = Find<ManuManager>("ManuManager");
        Do("click Survival");
        PlayerPrefs.SetInt("haveSave", 0);
        Do("click Load");
        Assert.Equal("menu", Scene);
        // The -1 default shows newgame was never written.
        Assert.Equal(-1, PlayerPrefs.GetInt("newgame", -1));
        Assert.False(menu.loadingText.activeSelf);
        Do("click Survival");
        Assert.False(menu.loadButton.activeSelf);
    }

    [Fact]
    public void FeedbackOpensTheFeedbackLink()
    {
        Load("menu");
        Do("click Feedback");
        // The click opens both the scene's feedback link and a mailto link.
        Assert.Contains("[OpenURL] " + Find<ManuManager>("ManuManager").feedbacklink + "\n", Output);
        Assert.Contains("[OpenURL] mailto:", Output);
    }

    [Fact]
    public void IntroPlaysItsSequenceThenLoadsGame()
    {
        Load("intro");
        IntroManger intro = Find<IntroManger>("IntroManger");
        IntroBoat boat = intro.boat;
        Assert.True(intro.blackScreen.enabled);
        // The sequence is checked at 3, 11, 13, 24.5 and 25.5 seconds after loading.
        Do("wait 3");
        Assert.False(intro.blackScreen.enabled);
        Assert.True(intro.label1.activeSelf);
        Do("wait 8");
        Assert.False(intro.label1.activeSelf);
        // An alpha above 0.4 shows the black screen fading back in.
        Assert.True(intro.blackScreen.color.a > 0.4f);
        Do("wait 2");
        Transform cam = Camera.main.transform;
        Assert.True(intro.label2.activeSelf);
        // The second part dims the sun to 0.35, turns on fog, sets simple water, stops the
        // camera's auto motion and puts the boat on its second turn.
        Assert.Equal(0.35f, intro.sun.intensity);
        Assert.True(RenderSettings.fog);
        Assert.Equal(Water.WaterMode.Simple, intro.water.waterMode);
        Assert.False(cam.GetComponent<AutoMoveAndRotate>().enabled);
        Assert.True(boat.turn2 && !boat.turn);
        Assert.True(Vector3.Distance(boat.transform.position, intro.boatPos.position) < 2);
        // The camera starts near pos1 and must get more than 10 units closer to pos2 over the next
        // 11.5 s.
        float before = Vector3.Distance(cam.position, intro.pos2.position);
        Assert.True(Vector3.Distance(cam.position, intro.pos1.position) < 2);
        Do("wait 11.5");
        Assert.True(Vector3.Distance(cam.position, intro.pos2.position) < before - 10);
        Assert.False(intro.label2.activeSelf);
        Assert.True(intro.label3.activeSelf);
        // The scene stays intro while the third label shows and changes to game only in the last
        // second.
        Assert.Equal("intro", Scene);
        Do("wait 1");
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void SkipLoadsGameAtOnceAndTheSequenceLoadsNothingMore()
    {
        Load("intro");
        // Skip at 3 s loads game at once. The 25 s wait covers the rest of the sequence, and gm
        // still being alive shows no later load replaced the scene.
        Do("wait 3", "click Skip");
        Assert.Equal("game", Scene);
        GameManager gm = Object.FindObjectOfType<GameManager>();
        Do("wait 25");
        Assert.True(gm != null);
    }

    [Theory]
    [InlineData("menu", 150, 350)]
    [InlineData("intro", 150, 220)]
    public void SceneSetsLayerCullDistances(string scene, float layer8, float layer9)
    {
        Load(scene);
        // Indexed by layer. A 0 means that layer uses the camera's far clip plane.
        float[] d = Camera.main.layerCullDistances;
        Assert.Equal(layer8, d[8]);
        Assert.Equal(layer9, d[9]);
        Assert.Equal(0, d[10]);
    }

    [Fact]
    public void SharePanelButtonsOpenPrivacyFacebookAndVkLinks()
    {
        Load("menu");
        Do("click Privacy");
        // Privacy sits on the share panel, so clicking it before Share opens nothing.
        Assert.DoesNotContain("[OpenURL]", Output);
        Do("click Share", "click Privacy", "click Facebook", "click VK");
        // Each link is matched with its trailing newline, so a longer URL can't pass.
        Assert.Contains("[OpenURL] http://www.studio-one.example/\n", Output);
        Assert.Contains("[OpenURL] https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.gamema.example\n", Output);
        Assert.Contains("[OpenURL] com.gamema.example&title=Example&description=Survive%20on%20a%20wild%20island\n", Output);
    }

    [Fact]
    public void SocialPanelStaysShownWhenActiveWasSet()
    {
        // Setting active before Start keeps the panel shown, and Start resets the flag to false.
        GMSocialButtons s = LoadMenu(p => p.active = true);
        Assert.True(s.gameObject.activeSelf);
        Assert.False(s.active);
        Do("click Facebook");
        Assert.Contains("[OpenURL] https://www.facebook.com/", Output);
    }

    [Theory]
    [InlineData("org.unknown.app", "")]
    [InlineData("short", "")]
    public void PrivacyLinkIsChosenByTheBundlesFirstTenCharacters(string bundle, string url)
    {
        // The bundle id is swapped only for this test and restored in finally so later tests see
        // the host's value.
        string host = Application.bundleIdentifier;
        Application.bundleIdentifier = bundle;
        try
        {
            LoadMenu(p => p.active = true);
            Do("click Privacy");
        }
        finally
        {
            Application.bundleIdentifier = host;
        }
        // Neither bundle maps to an account, so the opened link is empty.
        Assert.Contains("[OpenURL] " + url + "\n", Output);
        // The Unknown account error is expected exactly when the link is empty.
        Assert.Equal(url == "", Output.Contains("Error: VelneTix.Utilites.GMSocialButtons: Unknown account"));
    }

    [Theory]
    [InlineData("T", "", "com.gamema.example&title=T")]
    [InlineData(null, "D", "com.gamema.example&description=D")]
    public void VkLinkAddsTitleAndDescriptionOnlyWhenSet(string title, string description, string url)
    {
        // A null or empty title or description is left out, e.g. title T with an empty description
        // gives only &title=T.
        LoadMenu(p => { p.active = true; p.title = title; p.description = description; });
        Do("click VK");
        Assert.Contains("[OpenURL] " + url + "\n", Output);
    }

    static float Pitch(IntroBoat boat)
    {
        // Maps the x angle into -180..180, so a tilt one way is negative instead of near 360.
        return DeltaAngle(0, boat.transform.eulerAngles.x);
    }

    // Per phase: speed in units a second, pitch sign changes, lowest and highest pitch.
    static float[] Sail(IntroBoat boat, int frames)
    {
        Vector3 start = boat.transform.position;
        // min and max start at 0, so they can only report a negative low and a positive high.
        float last = Pitch(boat), swings = 0, min = 0, max = 0;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            float p = Pitch(boat);
            // A negative product means the pitch changed sign between frames. A frame landing
            // exactly on 0 is not counted.
            if (p * last < 0)
                swings++;
            min = System.Math.Min(min, p);
            max = System.Math.Max(max, p);
            last = p;
        }
        // Divides the distance by frames times 0.02 s, the frame step this assumes, e.g. 11 units
        // over 550 frames gives 1.0 a second.
        return new[] { Vector3.Distance(start, boat.transform.position) / (frames * 0.02f), swings, min, max };
    }

    [Fact]
    public void IntroBoatRocksAndSailsFasterAfterTheSwitch()
    {
        Load("intro");
        IntroBoat boat = Find<IntroBoat>("Intro Boat");
        // 550 frames are 11 s of the first turn; the 1.5 s wait that follows switches the boat to
        // turn2.
        float[] turn = Sail(boat, 550);
        Do("wait 1.5");
        Assert.True(boat.turn2);
        float[] turn2 = Sail(boat, 550);
        // Speed rises from about 1 to about 1.25 units a second, and the pitch changes sign more
        // than three times as often.
        Assert.InRange(turn[0], 0.99f, 1.01f);
        Assert.InRange(turn2[0], 1.24f, 1.26f);
        Assert.True(turn2[1] > 3 * turn[1]);
        foreach (float[] phase in new[] { turn, turn2 })
        {
            // Both phases rock between about -11.6 and -9 degrees at the low end and 10 and 11.6
            // at the high end.
            Assert.InRange(phase[2], -11.6f, -9);
            Assert.InRange(phase[3], 10, 11.6f);
        }
    }

    static float DeltaAngle(float from, float to)
    {
        // Adding 540 keeps the value positive, since C#'s % keeps the dividend's sign. For
        // example, 350 gives (350 + 540) % 360 - 180 = -10, and -370 also gives -10.
        return ((to - from) % 360 + 540) % 360 - 180;
    }
}
