/*
 * Builds each scene in code. Register names the builder methods, and loading a scene by name runs
 * its builder. The builder makes the camera, canvas, objects and manager scripts, and fills in the
 * fields those scripts read. Menu and Intro each put up buttons bound to their manager's methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;
using VelneTix.Utilites;

namespace Example
{
    // The scene files, built in code: each holds every object and reference that its scripts look up.
    public static partial class Scenes
    {
        public static void Register()
        {
            Kit.Layers();
            Application.bundleIdentifier = "com.gamema.example";
            // These names are what SceneManager.LoadScene takes; Program loads "menu" when given
            // no argument.
            SceneManager.RegisterScene("menu", Menu);
            SceneManager.RegisterScene("intro", Intro);
            SceneManager.RegisterScene("game", Game);
            SceneManager.RegisterScene("island", Island);
        }

        /// <summary>
        /// Each call makes a new island, a 200 by 10 by 200 box, so the menu and the intro each get
        /// their own.
        /// </summary>
        static GameObject IslandPrefab()
        {
            return Kit.Prefab(Kit.Box("Island", null, Vector3.zero, new Vector3(200, 10, 200), "Ground", Kit.Ground));
        }

        static void Menu()
        {
            Kit.MainCamera(null, new Vector3(0, 30, -60));
            Canvas canvas = Kit.Canvas("Menu Canvas");
            // The manager's fields are filled in the callback given to Kit.Add. The buttons come
            // after, since binding menu.LoadGame and the other handlers needs the finished
            // instance.
            ManuManager menu = Kit.Add<ManuManager>(Kit.Obj("ManuManager"), m =>
            {
                m.island = IslandPrefab();
                m.loadingText = Kit.Label("Loading", canvas.transform, "LOADING...").gameObject;
                m.loadingText.SetActive(false);
                m.feedbacklink = "mailto:feedback@survival-island.example";
            });
            menu.loadButton = Kit.Btn("Load", canvas.transform, menu.LoadGame).gameObject;
            menu.loadButton.SetActive(false);
            Kit.Btn("New game", canvas.transform, menu.NewGame);
            Kit.Btn("Survival", canvas.transform, menu.SurvivalButton);
            Kit.Btn("Feedback", canvas.transform, menu.FeedBack);

            GameObject social = Kit.Ui("Social Panel", canvas.transform);
            // Share sits on the canvas, not in the social panel it opens.
            Kit.Btn("Share", canvas.transform, () => social.SetActive(true));
            Kit.Add<GMSocialButtons>(social, s =>
            {
                s.title = "Example";
                s.description = "Survive on a wild island";
                s.facebookButton = Kit.Btn("Facebook", social.transform);
                s.vkButton = Kit.Btn("VK", social.transform);
                s.privacyButton = Kit.Btn("Privacy", social.transform);
            });
        }

        static void Intro()
        {
            Camera cam = Kit.MainCamera(null, new Vector3(0, 20, -40));
            // The intro camera drifts forward one unit per second along z.
            Kit.Add<AutoMoveAndRotate>(cam.gameObject, a => a.moveUnitsPerSecond = new Vector3(0, 0, 1));
            Canvas canvas = Kit.Canvas("Intro Canvas");
            IntroManger intro = Kit.Add<IntroManger>(Kit.Obj("IntroManger"), m =>
            {
                m.island = IslandPrefab();
                // The boat starts at x -30, one unit above the water object placed at height 4.
                m.boat = Kit.Add<IntroBoat>(Kit.Obj("Intro Boat", null, new Vector3(-30, 5, 0)), b => b.turn = true);
                m.blackScreen = Kit.Img("Black Screen", canvas.transform);
                m.label1 = Kit.Label("Label 1", canvas.transform, "A storm wrecked the ship...").gameObject;
                m.label2 = Kit.Label("Label 2", canvas.transform, "Night fell over the sea...").gameObject;
                m.label3 = Kit.Label("Label 3", canvas.transform, "Land ahead!").gameObject;
                m.label1.SetActive(false);
                m.label2.SetActive(false);
                m.label3.SetActive(false);
                m.ambColor = new Color(0.2f, 0.25f, 0.4f);
                m.sun = Kit.Add<Light>(Kit.Obj("Sun"));
                m.water = Kit.Add<Water>(Kit.Obj("Water", null, new Vector3(0, 4, 0)));
                m.pos1 = Kit.Obj("Pos 1", null, new Vector3(-50, 15, -50)).transform;
                m.pos2 = Kit.Obj("Pos 2", null, new Vector3(-10, 15, -10)).transform;
                m.boatPos = Kit.Obj("Boat Pos", null, new Vector3(-40, 5, -30)).transform;
            });
            // Skip is bound after Kit.Add returns, for the same reason as in Menu.
            Kit.Btn("Skip", canvas.transform, intro.SkipIntro);
        }
    }
}
