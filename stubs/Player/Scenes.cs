// Stand-in for the Unity player's scene loading: the game's two scenes (the launcher and "main")
// are not in the repository, so their root objects and inspector values are built here in code
// (not Unity's code).
using System;
using System.IO;
using Assets.Game;
using Assets.Game.Component;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        /// <summary>The design resolution given to each UIRoot (portrait phone).</summary>
        public const int DesignWidth = 720;
        public const int DesignHeight = 1280;

        /// <summary>The launcher: "UI Root" (UIRoot, GameUpdate with its inspector defaults) and its
        /// "Camera" child (UICamera).</summary>
        public static void BuildLauncher()
        {
            GameObject root = BuildUIRoot();
            GameUpdate update = root.AddComponent<GameUpdate>();
            update.Test = false;
            update.Debug = false;
            update.CheckVer = false;
            update.OpenDev = string.Empty;
            update.EnabledPay = false;
            // Partner and version keep the defaults the class gives them.
        }

        /// <summary>The main scene: "UI Root" (UIRoot, GameRoot) with the children "Camera" (UICamera),
        /// "mask" (UIPanel and the mask UI2DSprite) and "notice" (UIPanel, NoticeManager); and the root
        /// objects "GamePay" and "NewIconManager". GameRoot is added last, so the other Starts (which
        /// set their Instance) run before its own in the first frame.</summary>
        public static void BuildMain()
        {
            GameObject root = BuildUIRoot();

            GameObject mask = new GameObject("mask");
            mask.layer = LayerMask.NameToLayer(GameRoot.POP);
            mask.transform.parent = root.transform;
            mask.AddComponent<UIPanel>().depth = 9;
            UI2DSprite maskSprite = mask.AddComponent<UI2DSprite>();
            maskSprite.sprite2D = Resources.Load<Sprite>("white");
            maskSprite.color = new Color(0f, 0f, 0f, 0.5f);
            maskSprite.width = DesignWidth;
            maskSprite.height = DesignHeight;

            GameObject notice = new GameObject("notice");
            notice.layer = root.layer;
            notice.transform.parent = root.transform;
            notice.AddComponent<UIPanel>();
            notice.AddComponent<NoticeManager>();

            new GameObject("GamePay").AddComponent<GamePay>();
            new GameObject("NewIconManager").AddComponent<NewIconManager>();

            GameRoot game = root.AddComponent<GameRoot>();
            game.ConfigAsset = new TextAsset(File.ReadAllText(DataFile("config.xml")));
            game.BadWordsAsset = new TextAsset(File.ReadAllText(DataFile("badwords.xml")));
            game.MaskSpriteGo = mask;
            game.MaskSprite = maskSprite;
        }

        private static GameObject BuildUIRoot()
        {
            GameObject root = new GameObject("UI Root");
            root.layer = LayerMask.NameToLayer(GameRoot.UI);
            UIRoot uiRoot = root.AddComponent<UIRoot>();
            uiRoot.manualWidth = DesignWidth;
            uiRoot.manualHeight = DesignHeight;

            GameObject camera = new GameObject("Camera");
            camera.layer = root.layer;
            camera.transform.parent = root.transform;
            camera.AddComponent<UICamera>();
            return root;
        }

        /// <summary>A file of the game's data folder: "data" beside the exe (the build copies it
        /// there), else 001_AssetsGame/data found from the exe's folder upwards.</summary>
        private static string DataFile(string name)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string beside = Path.Combine(Path.Combine(dir, "data"), name);
            if (File.Exists(beside))
            {
                return beside;
            }
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string path = Path.Combine(Path.Combine(Path.Combine(d.FullName, "001_AssetsGame"), "data"), name);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException("the game's data file " + name + " is neither beside the exe nor in 001_AssetsGame/data");
        }
    }
}
