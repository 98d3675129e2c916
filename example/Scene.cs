/*
 * Builds the whole game scene in code under a root object that stays inactive while every object
 * is created, placed and wired. The root is then activated, so the scripts' Awake and OnEnable run
 * only once all references and positions are set. The camera carries the balloon, shield and walls
 * as children, so they rise with it. LevelsManager gets a pool, pattern prefabs, colour themes and
 * a start trigger, and GameManager gets every manager, the UI built by Canvas and two generated
 * music tracks. Make, Body, Trigger and Obstacle apply the shared rules: local positions, zero
 * gravity, and the tags that Balloon and Host look for.
 */
using System;
using System.Collections.Generic;
using Evvezo.Utils;
using Gartaro.Extension;
using Gartaro.RiseUp2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game's scene as a scene file would hold it, built in code: inactive, wired, then
    /// activated, as a loaded scene is. Shapes are boxes; sprites and music are placeholders.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Height of one pattern in its own units; Pattern places the level end and background by
        /// it, and Host uses it to decide which patterns are on screen.
        /// </summary>
        public const float LevelSizeY = 12f;

        public static void Build()
        {
            Engine.Reset();
            Screen.SetResolution(1080, 1920, true);
            var root = new GameObject("Scene");
            // Inactive so that no component added below wakes before the scene is complete; Unity
            // delays Awake for components on inactive objects until activation.
            root.SetActive(false);

            var camera = Make("Main Camera", root.transform, 0, 0);
            camera.tag = "MainCamera";
            // z −10 puts the camera behind the z 0 plane where everything else sits.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>().orthographicSize = 5;
            var cameraMove = camera.AddComponent<CameraMovement>();

            // A trigger collider, so the balloon gets OnTriggerEnter2D from obstacles, level ends
            // and TheEmpty instead of colliding with them; its 0.8 square sits 2.5 below the
            // camera centre.
            var balloon = Body(Make("Balloon", camera.transform, 0, -2.5f), 0.8f, 0.8f, true);
            balloon.tag = "Player";
            var player = balloon.AddComponent<Balloon>();
            player.Char = Make("Char", balloon.transform, 0, 0);
            player.Char.AddComponent<SpriteRenderer>();
            player.CharEffect = Make("CharEffect", balloon.transform, 0, 0);
            player.PopEffect = Make("Pop", balloon.transform, 0, 0);
            // Hidden until the balloon pops; Host prints "popped" only while this is active and
            // Char is not.
            player.PopEffect.SetActive(false);

            // A solid, non-trigger 1.2 by 0.3 box, so it collides with obstacle bodies; it sits 2
            // units above the balloon.
            var shield = Body(Make("Shield", camera.transform, 0, -0.5f), 1.2f, 0.3f, false);
            // Body has already added the Rigidbody2D that HandleMovement requires.
            var handle = shield.AddComponent<HandleMovement>();

            // All four walls are made at the Walls object's origin as triggers and differ only by
            // Position.
            var walls = Make("Walls", camera.transform, 0, 0).AddComponent<Walls>();
            walls.WallRight = MakeWall(walls, Wall.WallPosition.Right);
            walls.WallBottom = MakeWall(walls, Wall.WallPosition.Bottom);
            walls.WallLeft = MakeWall(walls, Wall.WallPosition.Left);
            walls.WallTop = MakeWall(walls, Wall.WallPosition.Top);

            var levels = Make("Levels", root.transform, 0, 0).AddComponent<LevelsManager>();
            levels.Pool = levels.gameObject.AddComponent<ObjectPool>();
            // FirstPosY also places EndLevelStart below, at y 4 of LevelParent.
            levels.FirstPosY = 4;
            levels.LevelSizeY = LevelSizeY;
            levels.Handle = shield;
            levels.LevelParent = Make("LevelParent", root.transform, 0, 0).transform;
            levels.LevelParent.gameObject.AddComponent<GamePlayScaler>().MainCamera = camera.GetComponent<Camera>();
            // Three themes; each gives materials named after it, which show prints when an
            // obstacle's renderer uses them, and a wave colour at half the background's, so red
            // 0.9 gives 0.45.
            levels.ColorList = new List<ColorData>
            {
                Colors("Red", new Color(0.9f, 0.3f, 0.3f)),
                Colors("Green", new Color(0.3f, 0.8f, 0.4f)),
                Colors("Blue", new Color(0.3f, 0.5f, 0.9f)),
            };
            levels.BackgroundStart = Make("BackgroundStart", levels.LevelParent, 0, 0).AddComponent<SpriteRenderer>();
            levels.WaveStart = Make("WaveStart", levels.LevelParent, 0, 0).AddComponent<SpriteRenderer>();
            // A 7 by 0.2 trigger tagged LevelEnd, so the balloon passing it asks GameManager for
            // the next level.
            levels.EndLevelStart = Trigger(Make("EndLevelStart", levels.LevelParent, 0, levels.FirstPosY), 7, 0.2f);
            levels.levelPrefabs = Patterns();

            var spectrum = Make("Spectrum", root.transform, 0, 0).AddComponent<SpectrumKernelManager>();
            spectrum.MusicSource = spectrum.gameObject.AddComponent<AudioSource>();
            spectrum.MusicSource.loop = true;

            var game = Make("GameManager", root.transform, 0, 0).AddComponent<GameManager>();
            game.UseConfig = true;
            game.Spectrum = spectrum;
            game.CameraMove = cameraMove;
            game.Handle = handle;
            game.BalloonPlayer = player;
            game.LevelManger = levels;
            game.GameUI = Canvas(root.transform);
            // Two 20 s tracks: a 10 Hz tone pulsing once every 2 s and a 12 Hz tone pulsing twice
            // a second.
            game.AudioClipList = new List<AudioClip> { Tone("Music Low", 10, 0.5f), Tone("Music Beat", 12, 2f) };

            Make("EventSystem", root.transform, 0, 0).AddComponent<EventSystem>();
            // Activating the root runs Awake across the hierarchy: CameraMovement and
            // HandleMovement record their start positions here, and HandleMovement reads
            // Camera.main, which the tag set above makes findable.
            root.SetActive(true);
        }

        static GameObject Make(string name, Transform parent, float x, float y)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the given numbers as local values, so x and y are
            // relative to the parent.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static GameObject Body(GameObject go, float width, float height, bool isTrigger)
        {
            // Zero gravity keeps bodies where they are put; show reports "falling" only for a body
            // whose gravity has since been changed.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = isTrigger;
            return go;
        }

        static GameObject Trigger(GameObject go, float width, float height)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = true;
            // Balloon asks for the next level on this tag and then untags the collider, so it
            // counts once.
            go.tag = "LevelEnd";
            return go;
        }

        static Wall MakeWall(Walls walls, Wall.WallPosition position)
        {
            // Named Wall plus the position, for example WallTop; a trigger collider with the
            // default size.
            var wall = Make("Wall" + position, walls.transform, 0, 0).AddComponent<Wall>();
            wall.Position = position;
            wall.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            return wall;
        }

        static ColorData Colors(string name, Color color)
        {
            return new ColorData
            {
                DymanicMat = new Material { name = name + " dynamic" },
                UnMovableMat = new Material { name = name + " still" },
                BackgroundColor = color,
                WaveColor = new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f),
            };
        }

        /// <summary>A placeholder track: a low tone whose loudness pulses, so the first bin moves.</summary>
        static AudioClip Tone(string name, float hertz, float pulsePerSecond)
        {
            const int rate = 11025;
            // 20 seconds at 11025 samples a second: 220500 samples.
            var data = new float[rate * 20];
            for (int i = 0; i < data.Length; i++)
            {
                double t = (double)i / rate;
                // A sine at hertz times an envelope 0.5·(1 + sin) that swings between 0 and 1
                // pulsePerSecond times a second; at 0.5 pulses a second the envelope peaks at t =
                // 0.5 s and is silent at t = 1.5 s.
                data[i] = (float)(0.5 * (1 + Math.Sin(2 * Math.PI * pulsePerSecond * t)) * Math.Sin(2 * Math.PI * hertz * t));
            }
            var clip = AudioClip.Create(name, data.Length, 1, rate, false);
            clip.SetData(data, 0);
            return clip;
        }

        // ---- pattern prefabs: inactive objects, laid out in the level parent's units ----

        static GameObject[] Patterns()
        {
            // Easy1 has a gate, blocks at heights 9 and 3, and a spinner at 10.5 turning at speed
            // 0.3.
            var easy1 = Pattern("Easy1");
            Gate(easy1);
            Still(easy1, "Block", -2.2f, 9);
            Still(easy1, "Block", 2.2f, 3);
            var spinner = Obstacle(easy1, "Spinner", 2.2f, 10.5f, 1.4f, 0.3f).AddComponent<RigiObstacleRotation>();
            spinner.Speed = 0.3f;

            var easy2 = Pattern("Easy2");
            var zone = Gate(easy2);
            var scale = Obstacle(easy2, "Pulse", -2.2f, 5, 0.6f, 0.6f).AddComponent<RigiSyncScale>();
            scale.MaxScale = new Vector3(1.6f, 1.6f, 1);
            var move = Obstacle(easy2, "Shaker", 2.2f, 4, 0.6f, 0.6f).AddComponent<RigiSyncMove>();
            move.Direction = Vector3.left;
            move.Distance = 0.8f;
            move.enabled = false;
            // Easy2's zone also lists the Shaker as a synced obstacle; like the gate's slide, the
            // Shaker is made disabled.
            zone.ObstacleSyncList.Add(move);

            var mid1 = Pattern("Mid1", true);
            var line = Obstacle(mid1, "Walker", -2.4f, 4, 0.5f, 0.5f).AddComponent<RigiSyncMoveLine>();
            // Walker gets two legs: one unit right and one unit up.
            line.MoveLiseList = new List<RigiSyncMoveLine.MoveLineInfo>
            {
                new RigiSyncMoveLine.MoveLineInfo { Direction = Vector3.right, Distance = 1 },
                new RigiSyncMoveLine.MoveLineInfo { Direction = Vector3.up, Distance = 1 },
            };
            Obstacle(mid1, "Swing", 2.2f, 6, 1.4f, 0.3f).AddComponent<RigiSyncRotate>().MaxAngle = 30;

            var mid2 = Pattern("Mid2", true);
            // The ring centre is at (−2.2, 4), with three bodies around it at offsets (−0.6,
            // −0.6), (0.6, −0.6) and (0, 0.6); the bodies are children of the pattern, not of the
            // ring.
            var ring = Make("Ring", mid2.transform, -2.2f, 4).AddComponent<RigiSyncMoveCircle>();
            ring.Speed = 20;
            ring.RigiList = new List<Rigidbody2D>
            {
                Obstacle(mid2, "Ring1", -2.8f, 3.4f, 0.4f, 0.4f).AddComponent<RigiObstacle>().GetComponent<Rigidbody2D>(),
                Obstacle(mid2, "Ring2", -1.6f, 3.4f, 0.4f, 0.4f).AddComponent<RigiObstacle>().GetComponent<Rigidbody2D>(),
                Obstacle(mid2, "Ring3", -2.2f, 4.6f, 0.4f, 0.4f).AddComponent<RigiObstacle>().GetComponent<Rigidbody2D>(),
            };

            var hard1 = Pattern("Hard1", true);
            var sweeper = Obstacle(hard1, "Sweeper", -2.4f, 3, 0.8f, 0.4f).AddComponent<RigiObstacleMove>();
            sweeper.Direction = Vector3.right;
            sweeper.Distance = 1.5f;
            Still(hard1, "Block", 2.4f, 10);

            var bonus1 = Pattern("Bonus1");
            Still(bonus1, "Block", -2.4f, 6);
            var drop = Obstacle(bonus1, "Drop", 2.4f, 8, 0.6f, 0.6f).AddComponent<RigiObstacleMove>();
            // Drop's move is set not to loop.
            drop.IsLoop = false;

            var bonus2 = Pattern("Bonus2");
            Still(bonus2, "Block", 2.4f, 6);
            Obstacle(bonus2, "Tilt", -2.2f, 9, 1.2f, 0.3f).AddComponent<RigiObstacleRotation>().MaxAngle = 60;

            // Named TheEmpty because Balloon ends a challenge on touching an object with exactly
            // that name; it has no MonoBasePattern, so show never lists it.
            var empty = new GameObject("TheEmpty");
            empty.SetActive(false);
            Make("LevelNr", Make("LevelUI", empty.transform, 0, 0).transform, 0, 0).AddComponent<Text>();
            var end = empty.AddComponent<BoxCollider2D>();
            end.size = new Vector2(7, LevelSizeY);
            // The offset lifts the 12-high box so that it covers heights 0 to 12, as a pattern
            // does.
            end.offset = new Vector2(0, LevelSizeY / 2);
            end.isTrigger = true;

            // The pattern prefabs handed to LevelsManager; each is an inactive object outside the
            // scene root.
            return new[] { easy1, easy2, mid1, mid2, hard1, bonus1, bonus2, empty };
        }

        /// <summary>A pattern: background, wave, number, a level end at its top; a still blocker in the middle if asked.</summary>
        static GameObject Pattern(string name, bool blocked = false)
        {
            var pattern = new GameObject(name);
            // Made inactive before any component is added, like every prefab here.
            pattern.SetActive(false);
            var mono = pattern.AddComponent<MonoBasePattern>();
            // The background is centred at half the height, y 6 for a 12-high pattern.
            mono.Background = Make("Background", pattern.transform, 0, LevelSizeY / 2).AddComponent<SpriteRenderer>();
            mono.Wave = Make("Wave", pattern.transform, 0, 0).AddComponent<SpriteRenderer>();
            // Show reads the level number through this exact LevelUI/LevelNr path.
            Make("LevelNr", Make("LevelUI", pattern.transform, -2.8f, 0.5f).transform, 0, 0).AddComponent<Text>();
            // The level end sits on the top edge, y 12, and is tagged LevelEnd by Trigger.
            mono.LevelEnd = Trigger(Make("LevelEnd", pattern.transform, 0, LevelSizeY), 7, 0.2f);
            // The blocker sits at (0, 8), the spot where Gate puts its gate.
            if (blocked) Still(pattern, "Blocker", 0, 8);
            return pattern;
        }

        static GameObject Obstacle(GameObject pattern, string name, float x, float y, float width, float height)
        {
            var go = Body(Make(name, pattern.transform, x, y), width, height, false);
            // The Obstacle tag makes Balloon end the game on contact and makes show list the body;
            // the SpriteRenderer is the Renderer that show reads the material from.
            go.tag = "Obstacle";
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        static void Still(GameObject pattern, string name, float x, float y)
        {
            var go = Obstacle(pattern, name, x, y, 0.8f, 0.8f);
            go.AddComponent<RigiObstacle>();
            // A 0.8 square held still, with the unmovable obstacle type.
            go.AddComponent<ColorObstacle>().ObType = ObstacleType.UnMovable;
        }

        /// <summary>
        /// A gate in the middle that a zone below slides out of the way when the balloon enters
        /// the zone; a gate that the shield touches first falls instead.
        /// </summary>
        static TriggerObstacle Gate(GameObject pattern)
        {
            var gate = Obstacle(pattern, "Gate", 0, 8, 1.2f, 0.6f);
            gate.AddComponent<RigiObstacle>();
            gate.AddComponent<ColorObstacle>().ObType = ObstacleType.Dynamic;
            var slide = gate.AddComponent<RigiObstacleMove>();
            slide.Direction = Vector3.right;
            slide.Distance = 3;
            slide.Speed = 4;
            slide.IsLoop = false;
            // The slide moves 3 units right at speed 4, once, and starts disabled; the zone's
            // ObstacleList holds it.
            slide.enabled = false;
            // The zone is a 7 by 0.5 trigger at y 1.5, well below the gate at y 8.
            var zone = Make("Zone", pattern.transform, 0, 1.5f).AddComponent<TriggerObstacle>();
            var box = zone.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(7, 0.5f);
            box.isTrigger = true;
            zone.ObstacleList.Add(slide);
            return zone;
        }

        // ---- the UI: six panels, inactive until shown ----

        static GameUIManager Canvas(Transform root)
        {
            // Six panels: start, gameplay, end, challenge win, config popup and continue popup,
            // all starting inactive.
            var canvas = Make("Canvas", root, 0, 0);
            var ui = canvas.AddComponent<GameUIManager>();

            var start = Panel<UIStart>(canvas, "StartUI");
            start.BestDistanceText = Label(start.gameObject, "BestDistance");
            start.SoundOnGo = Make("SoundOn", start.transform, 0, 0);
            start.SoundOffGo = Make("SoundOff", start.transform, 0, 0);
            ui.StartIU = start;

            var play = Panel<UIGamePlay>(canvas, "GamePlayUI");
            play.DistanceValueText = Label(play.gameObject, "Distance");
            play.EndLessModeGo = Make("EndLessMode", play.transform, 0, 0);
            play.LevelText = Label(play.EndLessModeGo, "Level");
            play.ChallengeModeGo = Make("ChallengeMode", play.transform, 0, 0);
            play.ChallengeLevelStartText = Label(play.ChallengeModeGo, "ChallengeLevelStart");
            play.ChallengeLevelEndText = Label(play.ChallengeModeGo, "ChallengeLevelEnd");
            play.ChallengeModeProgressSlider = Make("ChallengeProgress", play.ChallengeModeGo.transform, 0, 0).AddComponent<Slider>();
            play.ConfigButton = Make("ConfigButton", play.transform, 0, 0);
            play.SwipeGo = Make("SwipeToPlay", play.transform, 0, 0);
            play.HomeGo = Make("HomeButton", play.transform, 0, 0);
            ui.GamePlayIU = play;

            var end = Panel<UIEnd>(canvas, "EndUI");
            // The end panel's last-distance label is named BestDistance, the same name as the
            // start panel's label.
            end.LastDistanceText = Label(end.gameObject, "BestDistance");
            end.CurDistanceText = Label(end.gameObject, "Distance");
            // Made with a RectTransform from the start so the cast succeeds; a plain new
            // GameObject's Transform cannot be cast to RectTransform.
            end.BgRotate = (RectTransform)new GameObject("BgRotate", typeof(RectTransform)).transform;
            end.BgRotate.SetParent(end.transform, false);
            ui.EndIU = end;

            var win = Panel<UIChallengeWin>(canvas, "ChallengeWinUI");
            win.NoticeText = Label(win.gameObject, "Notice");
            ui.ChallengeWinUI = win;

            ui.ConfigPopup = Make("ConfigPopup", canvas.transform, 0, 0);
            // Hidden like the panels, but a bare object with no script.
            ui.ConfigPopup.SetActive(false);

            var popup = Panel<UIContinuePopup>(canvas, "ContinuePopup");
            popup.ProgressSlider = Make("CountDown", popup.transform, 0, 0).AddComponent<Slider>();
            ui.ContinuePopup = popup;
            return ui;
        }

        static T Panel<T>(GameObject canvas, string name) where T : Component
        {
            var panel = Make(name, canvas.transform, 0, 0);
            // Deactivated before AddComponent, so the panel script's Awake and OnEnable wait until
            // the panel is first shown.
            panel.SetActive(false);
            return panel.AddComponent<T>();
        }

        static Text Label(GameObject parent, string name)
        {
            return Make(name, parent.transform, 0, 0).AddComponent<Text>();
        }
    }
}
