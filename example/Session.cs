// The start's commands: what the player's finger, the physics engine, the framework's windows and the
// OS would do, one typed line at a time, with what the objects show after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using H.Common;
using H.Games.Slings.Baskets;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Environment;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace H.Games.Slings.Example
{
    /// <summary>
    /// Loads the startup scene and plays commands on it at 60 frames a second.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Length of one engine step, 1/60 of a second. Wait and Touch both advance time only in
        /// steps of this size.
        /// </summary>
        private const float FrameTime = 1f / 60;
        /// <summary>
        /// Popups already reported. HashSet.Add returns false for one seen before, so each popup
        /// appears in the news once. Entries stay in the set after the popup destroys itself.
        /// </summary>
        private readonly HashSet<ScorePoint> popupsShown = new HashSet<ScorePoint>();
        private readonly Dictionary<string, string> shown = new Dictionary<string, string>();
        /// <summary>
        /// Counts of Audio.Played and Analytics.Logged entries already reported. Report skips that
        /// many, so only entries added since the last report are listed.
        /// </summary>
        private int soundsShown, eventsShown;

        /// <summary>
        /// Starts the framework afresh and loads the startup scene, with a fixed random seed.
        /// </summary>
        public Session(int seed = 8)
        {
            // The order matters. The framework starts first, the seed is set before the scene
            // loads so random draws during loading repeat for the same seed, and the scene is
            // registered before it is loaded.
            HCommon.Start();
            UnityEngine.Random.InitState(seed);
            HCommon.Scenes.RegisterStartupScene(StartupScene.Build);
            HCommon.Scenes.LoadStartupScene();
            // Two frames pass (t = 0 and t = 1/60) so the freshly activated objects run their
            // first updates before the first Report.
            Wait(2 * FrameTime);
        }

        /// <summary>
        /// The scene built by the most recent Build call. A restart that reloads the startup scene
        /// replaces it.
        /// </summary>
        public static StartupScene Scene { get { return StartupScene.Current; } }

        /// <summary>
        /// The basket the ball is aimed at: the highest one that is not the current basket.
        /// </summary>
        public static Basket Target
        {
            // Compares baskets by reference and takes the one with the largest y. For example,
            // with the current basket at y -35 and others at -8 and 20, it picks the one at 20. It
            // is null when only the current basket exists.
            get { return Object.FindObjectsOfType<Basket>().Where(b => b != Core.Game.CurrentBasket).OrderBy(b => b.transform.position.y).LastOrDefault(); }
        }

        public string Run(string line)
        {
            // Repeated spaces give no empty words, so "wait  0.5" yields ["wait", "0.5"].
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Any text the command returns comes before the report, so each reply ends with
                // the state after the command.
                return Execute(words) + Report();
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                return "  missing or bad number in: " + line;
            }
            catch (Exception e)
            {
                // Any other failure still prints the report, so the state after a partial command
                // is visible.
                return "  error: " + e.Message + "\n" + Report();
            }
        }

        private string Execute(string[] words)
        {
            // Each case stands in for one outside source: window buttons, the finger, the engine's
            // contacts, the OS pause, or the shop. Commands that return their own text return
            // directly, and the rest fall through to the empty string.
            switch (words[0])
            {
                case "play": HCommon.Windows.ClickPlay(); break;
                case "drag": return Drag(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 3), Number(words, 4)));
                case "wait": Wait(Number(words, 1)); break;
                case "land": case "back": case "rim": case "blocker": case "wall": case "coin": case "fall": return Contact(words[0]);
                case "continue": HCommon.Windows.ClickContinue(); break;
                // Waits two frames, like the constructor, so the reloaded scene has run its first
                // updates before the report.
                case "restart": HCommon.Windows.ClickRestart(); Wait(2 * FrameTime); break;
                // Sends OnApplicationPause by name through EngineHost, as the OS pausing the app
                // would. A PauseListener passes it on to its actions.
                case "pause": EngineHost.Broadcast("OnApplicationPause", true); break;
                case "resume": EngineHost.Broadcast("OnApplicationPause", false); HCommon.Windows.Close(); break;
                case "choose": HCommon.Windows.ClickVanityItem(words[1], words[2]); break;
                // The cast truncates, so "spend 2.9" tries to spend 2. The reply is the bool that
                // TryConsumeSoftCurrency returns.
                case "spend": return "  spent: " + GamestateController.Instance.TryConsumeSoftCurrency((int)Number(words, 1)) + "\n";
                default: return "  unknown command: " + words[0] + "\n";
            }
            return "";
        }

        /// <summary>
        /// A finger down at one screen point, moved to the other over five frames, released there.
        /// </summary>
        public string Drag(Vector2 from, Vector2 to)
        {
            // Seven frames in all: Began at the start, then Moved at 1/5, 2/5 … 5/5 of the way.
            // For example, from (0,0) to (100,50) the finger passes (20,10), (40,20) … (100,50).
            // Ended comes last.
            Touch(from, TouchPhase.Began);
            for (int i = 1; i <= 5; i++)
            {
                Touch(from + (to - from) * (i / 5f), TouchPhase.Moved);
            }
            // Read before the release, because EndDrag deactivates the dots and FindObjectsOfType
            // skips inactive objects. Clones get the "(Clone)" suffix from Instantiate.
            var dots = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "Dot(Clone)").Select(r => r.transform.position.ToString());
            // eulerAngles.z lies in 0–360, so a tilt of -15 degrees shows as 345.
            string aim = string.Format("  aim: basket tilt {0:F0}, dots {1}\n", Core.Game.CurrentBasket.transform.eulerAngles.z, string.Join(" ", dots));
            Touch(to, TouchPhase.Ended);
            return aim;
        }

        public void Wait(float seconds)
        {
            // The 1e-4 margin absorbs float drift, so "wait 1" runs 60 frames, not 61. A time that
            // is not a whole number of frames rounds up: 0.02 runs two frames. Zero or less runs
            // none.
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
            {
                EngineHost.Frame(FrameTime);
            }
        }

        /// <summary>
        /// The thrown ball is put at the place of contact and touches it.
        /// </summary>
        public string Contact(string what)
        {
            // Contacts are only meaningful while the ball flies. A resting ball is left alone.
            if (!Core.Player.isBallThrown)
            {
                return "  the ball is not in flight\n";
            }
            Basket target = Target;
            Collider2D other;
            switch (what)
            {
                // "land" and "back" use the 8 by 4 box of the target or current basket. "rim"
                // takes the first CircleCollider2D found on the target or its children.
                case "land": other = target?.GetComponent<BoxCollider2D>(); break;
                case "back": other = Core.Game.CurrentBasket.GetComponent<BoxCollider2D>(); break;
                case "rim": other = target?.GetComponentInChildren<CircleCollider2D>(); break;
                case "blocker": other = target?.GetComponentInChildren<Blocker>()?.GetComponent<BoxCollider2D>(); break;
                // Picks the wall on the ball's side: x below 0 gives the left wall, 0 or more
                // gives the right.
                case "wall": other = Core.Player.transform.position.x < 0 ? Scene.LeftWall : Scene.RightWall; break;
                case "coin": other = Object.FindObjectOfType<Coin>()?.GetComponent<Collider2D>(); break;
                // Reached only by "fall", since Execute sends only the listed words here.
                default: other = Scene.DeadTrigger; break;
            }
            // Null when there is no target, the target has no blocker, or no coin is out.
            if (other == null)
            {
                return "  nothing to touch: " + what + "\n";
            }
            // The ball is moved onto the collider first, so code reacting to the contact sees a
            // matching position.
            Core.Player.transform.position = other.transform.position;
            // Rims, blockers and walls are solid and go through collision callbacks, such as Cat's
            // wall-bounce scoring. The rest are triggers and go through OnTriggerEnter2D, like
            // Coin pickup and the Dead tag.
            if (what == "rim" || what == "blocker" || what == "wall")
            {
                EngineHost.Collide(Scene.Ball, other);
            }
            else
            {
                EngineHost.Trigger(Scene.Ball, other);
            }
            return "";
        }

        private void Touch(Vector2 position, TouchPhase phase)
        {
            // One phase per frame, so input code sees Began, Moved and Ended in separate updates.
            EngineHost.SetTouch(position, phase);
            EngineHost.Frame(FrameTime);
        }

        private static float Number(string[] words, int index)
        {
            // InvariantCulture makes "0.5" parse the same under any system locale.
            return float.Parse(words[index], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// What the objects show now, and what is new since the last report.
        /// </summary>
        public string Report()
        {
            Basket current = Core.Game.CurrentBasket;
            Basket target = Target;
            // The first line is always produced. Unity objects convert to bool, so "(a coin is
            // out)" appears while any Coin exists. The basket count includes the current basket.
            string report = string.Format("  score {0} | best {1} | coins {2}{3} | window {4} | ball {5}{6}{7} | basket {8}{9}, next {10} | baskets {11} | tutorial {12}",
                HCommon.GameplayInterface.Score, GamestateController.Instance.GetBestScore(), HCommon.Shop.GetSoftCurrency(),
                Object.FindObjectOfType<Coin>() ? " (a coin is out)" : "", HCommon.Windows.Open ?? "none",
                Core.Player.transform.position, Core.Player.isBallThrown ? " thrown" : "", Core.Player.gameObject.activeSelf ? "" : " hidden",
                current.name + " at " + current.transform.position, Extras(current), target ? target.name + " at " + target.transform.position + Extras(target) : "none",
                Object.FindObjectsOfType<Basket>().Length, Scene.Tutorial.activeSelf ? "shown" : "hidden");

            var news = new List<string>();
            List<string> sounds = HCommon.Audio.Played.Skip(soundsShown).Select(c => c.name).ToList();
            soundsShown += sounds.Count;
            Add(news, "sounds", sounds);
            // Sets the popup's text component as it reads now. A popup found twice is listed only
            // the first time.
            Add(news, "popups", Object.FindObjectsOfType<ScorePoint>().Where(popupsShown.Add).Select(p => p.GetComponent<Text>().text));
            var events = HCommon.Analytics.Logged.Skip(eventsShown).ToList();
            eventsShown += events.Count;
            Add(news, "analytics", events.Select(e => e.Name + "(" + string.Join(", ", e.Parameters.Concat(e.AdditionalParameters).Select(p => p.Key + "=" + p.Value)) + ")"));
            SpriteRenderer top = Object.FindObjectsOfType<SpriteRenderer>().FirstOrDefault(r => r.name == "Top");
            // Reports the first renderers named "Top" and "Front" that are found. With several
            // baskets, which one that is is not fixed.
            Changed(news, "skins", string.Format("tile {0}, bottom {1}, glow {2}, basket top {3}, front {4}", Scene.Tile.sprite, Scene.Bottom.sprite,
                Scene.Glow.color, top?.sprite, Object.FindObjectsOfType<SpriteRenderer>().FirstOrDefault(r => r.name == "Front")?.sprite));
            // The first report always lists every watched value, because nothing has been stored
            // for it yet.
            Changed(news, "leaderboard", HCommon.Leaderboards.LastScore.ToString());
            Changed(news, "music", Scene.Music.isPlaying ? "on" : "off");
            Changed(news, "HUD font", HCommon.GameplayInterface.Font?.name);
            // News goes on a second line joined by " | ", and only when something new was found.
            return news.Count == 0 ? report : report + "\n  " + string.Join(" | ", news);
        }

        private static string Extras(Basket basket)
        {
            var line = basket.GetComponent<LineRenderer>();
            // " moving" needs a LineRenderer that exists and is enabled. A disabled one shows
            // nothing.
            return (basket.GetComponentInChildren<Blocker>() ? " with blocker" : "") + (line && line.enabled ? " moving" : "");
        }

        private static void Add(List<string> news, string what, IEnumerable<string> items)
        {
            string joined = string.Join(", ", items);
            // Sections with nothing new are left out entirely.
            if (joined.Length > 0)
            {
                news.Add(what + ": " + joined);
            }
        }

        private void Changed(List<string> news, string what, string value)
        {
            // Null values are allowed. A missing font is stored as null, compared with !=, and
            // printed as an empty value.
            if (!shown.TryGetValue(what, out string last) || last != value)
            {
                shown[what] = value;
                news.Add(what + ": " + value);
            }
        }
    }
}
