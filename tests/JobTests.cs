/*
 * Drives the slings game through scripted Session commands such as play, drag, land, wall, rim,
 * fall and wait, then reads the outcome back from Core, the scene objects, HCommon's recorded
 * sounds, windows and analytics, and the save data. xUnit builds a new JobTests for every test,
 * and so a new Session. Parallel runs are switched off for the whole assembly because the tests
 * share static state such as EngineHost, Core.Instance and HCommon. Throw gives the common gesture
 * and Score the throw, land and settle sequence, while Touch feeds single touch phases one frame
 * apart when a test must look between them. Sounds, Popups and Save are fetched again on every
 * access, so each assertion sees the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using H.Common;
using H.Games.Slings.Baskets;
using H.Games.Slings.Configs;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Customisation;
using H.Games.Slings.Development;
using H.Games.Slings.Environment;
using H.Games.Slings.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace H.Games.Slings.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, each on a freshly loaded startup scene.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Blockers builds its own Session with 1 and drives that one instead of this field.
        /// </summary>
        private readonly Session session = new Session();

        /// <summary>
        /// Clip names in the order HCommon.Audio recorded them; tests read the tail, the last name
        /// or the count before and after a step.
        /// </summary>
        internal static List<string> Sounds { get { return HCommon.Audio.Played.Select(c => c.name).ToList(); } }
        /// <summary>
        /// Text of every active ScorePoint, in the order FindObjectsOfType gives:
        /// EngineHost.objects first, then each object's components. Tests compare it as an exact
        /// sequence, such as +2 then Clear shot x1.
        /// </summary>
        internal static List<string> Popups { get { return Object.FindObjectsOfType<ScorePoint>().Select(p => p.GetComponent<Text>().text).ToList(); } }
        internal static SlingsSaveData Save { get { return HCommon.Save.GetGameSave<SlingsSaveData>(); } }

        /// <summary>
        /// Drags from screen (540, 1200), the horizontal centre of the default 1080 by 1920 screen,
        /// to (600, 900). That is 60 px right and 300 px down, since screen y grows upward in
        /// ScreenToWorldPoint. It then waits half a second.
        /// </summary>
        internal static void Throw(Session session)
        {
            session.Run("drag 540 1200 600 900");
            session.Run("wait 0.5");
        }

        /// <summary>
        /// A throw, a landing and one second to settle; from the start of play one Score yields the
        /// 2 points that Lose and Restart later find as the best score.
        /// </summary>
        internal static void Score(Session session)
        {
            Throw(session);
            session.Run("land");
            session.Run("wait 1");
        }

        /// <summary>
        /// Sets one touch phase and advances exactly one 1/60 s frame, so each phase is seen by a
        /// single frame through the Input calls that read EngineHost.touch.
        /// </summary>
        private static void Touch(float x, float y, TouchPhase phase)
        {
            EngineHost.SetTouch(new Vector2(x, y), phase);
            EngineHost.Frame(1 / 60f);
        }

        [Fact]
        public void StartGame()
        {
            // 28.125 / 0.45 is 62.5, the same height that RatioVector expects from
            // GetRatioVector(2).
            Assert.Equal(28.125f / 0.45f, Camera.main.orthographicSize, 3);
            Assert.Equal(12.5f, Core.Bounduary.transform.position.y, 3);
            Assert.Equal(-65f, Session.Scene.DeadTrigger.transform.position.y, 3);
            Assert.Equal(4, Object.FindObjectOfType<PolygonCollider2D>().points.Length);
            Assert.True(Core.Game.CurrentBasket.isFirst);
            Assert.Equal(Core.Game.CurrentBasket.transform.position, Core.Player.transform.position);
            Assert.True(Session.Scene.Music.isPlaying && Session.Scene.Tutorial.activeSelf);
            Assert.Equal("Start", HCommon.Windows.Open);
            Assert.Equal("HudFont", HCommon.GameplayInterface.Font.name);
            Assert.Equal("launch_opened", HCommon.Analytics.Logged.Single().Name);

            // The background is written to the save before the reload. The tile checked 0.05 s
            // later shows that the scene takes it from the save on load, and the score starts
            // again at 0.
            Save.SetCurrentBackground("2");
            HCommon.Scenes.LoadStartupScene();
            session.Wait(0.05f);
            Assert.Equal("background2-tile", Session.Scene.Tile.sprite.name);
            Assert.Equal(0, HCommon.GameplayInterface.Score);
        }

        [Fact]
        public void BeginPlay()
        {
            Throw(session);
            // Before play, a full throw is expected to leave the ball in place.
            Assert.False(Core.Player.isBallThrown);

            session.Run("play");
            Throw(session);
            Assert.True(Core.Player.isBallThrown);
            var started = HCommon.Analytics.Logged.Last();
            Assert.Equal("game_started", started.Name);
            // games_played is already 1 at game_started, so the count includes the game being
            // started.
            Assert.Equal(1, started.AdditionalParameters["games_played"]);
        }

        [Fact]
        public void AimAndThrow()
        {
            session.Run("play");
            // A pull of only 20 px in each direction is expected not to throw.
            session.Run("drag 540 1200 520 1180");
            Assert.False(Core.Player.isBallThrown);

            Touch(540, 1200, TouchPhase.Began);
            Touch(600, 900, TouchPhase.Moved);
            Assert.False(Session.Scene.Tutorial.activeSelf);
            // The stub keeps eulerAngles.z in 0 to 360, so this range means the basket turned by a
            // positive angle of at most 90 while aiming.
            Assert.InRange(Core.Game.CurrentBasket.transform.eulerAngles.z, 1, 90);
            // One Dot(Clone) per trajectory point is expected while aiming, and all of them are
            // removed again on release.
            Assert.Equal(Core.Difficulty.TrajectoryDotsCount, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Dot(Clone)"));
            Touch(600, 900, TouchPhase.Ended);
            Assert.True(Core.Player.isBallThrown);
            // The drag went right and down on screen, so a velocity to the left and up shows the
            // ball leaves opposite to the pull.
            Assert.True(Core.Player.GetVelocity.x < 0 && Core.Player.GetVelocity.y > 0);
            Assert.Contains("jump", Sounds);
            Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Dot(Clone)");
        }

        [Fact]
        public void ScoreInNewBasket()
        {
            session.Run("play");
            Throw(session);
            // Both baskets are kept before land, since Session.Target names a different, higher
            // basket afterwards.
            Basket old = Core.Game.CurrentBasket, target = Session.Target;
            session.Run("land");

            Assert.Same(target, Core.Game.CurrentBasket);
            Assert.Equal(target.transform.position, Core.Player.transform.position);
            Assert.Equal(2, HCommon.GameplayInterface.Score);
            Assert.Equal(new[] { "+2", "Clear shot x1" }, Popups);
            Assert.Equal(new[] { "basketDunk", "score" }, Sounds.Skip(Sounds.Count - 2));
            Basket next = Session.Target;
            Assert.True(next.transform.position.y > target.transform.position.y && next.transform.position.x < 0);
            // The boundary moves by the climb from target to next, less 15. With next 20 units
            // above target it ends at 12.5 + 20 - 15 = 17.5.
            Assert.Equal(12.5f + next.transform.position.y - target.transform.position.y - 15, Core.Bounduary.transform.position.y, 3);
            Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Smoke(Clone)");
            Assert.NotNull(Object.FindObjectOfType<Coin>());
            Assert.False(target.GetComponent<BoxCollider2D>().enabled);
            // The check uses old == null rather than Assert.Null: a destroyed engine object only
            // equals null through the overloaded ==, while the reference itself stays set.
            session.Wait(4);
            Assert.True(old == null);
        }

        [Fact]
        public void Combos()
        {
            session.Run("play");
            Throw(session);
            session.Run("wall");
            // Two wall bounces before landing give +4 with a Bounce x2 popup, against +2 for the
            // plain landing in ScoreInNewBasket.
            session.Run("wall");
            session.Run("land");
            Assert.Equal(4, HCommon.GameplayInterface.Score);
            Assert.Equal(new[] { "+4", "Clear shot x1", "Bounce x2" }, Popups);

            // The wait lets the first landing's popups go, so only the +1 of the rim landing is
            // listed next.
            session.Run("wait 1");
            Throw(session);
            session.Run("rim");
            session.Run("land");
            Assert.Equal(5, HCommon.GameplayInterface.Score);
            Assert.Equal(new[] { "+1" }, Popups);
        }

        [Fact]
        public void FallBackIntoSameBasket()
        {
            session.Run("play");
            Basket first = Core.Game.CurrentBasket;
            Throw(session);
            session.Run("wall");
            // Falling back after a wall bounce returns the ball to the same basket with no score.
            // The next landing shows no Bounce popup, so that bounce is not carried over.
            session.Run("back");
            Assert.Same(first, Core.Game.CurrentBasket);
            Assert.False(Core.Player.isBallThrown);
            Assert.Equal(0, Core.ScoreController.CurrentScore);

            Throw(session);
            session.Run("land");
            Assert.DoesNotContain(Popups, p => p.StartsWith("Bounce"));
        }

        [Fact]
        public void BeatTheBestScore()
        {
            session.Run("play");
            Score(session);
            Assert.DoesNotContain("highscore", Sounds);

            // With the best set to 2, the second landing takes the score past it, which is
            // expected to play highscore.
            Save.SetBestScore(2, false);
            Score(session);
            Assert.Contains("highscore", Sounds);
        }

        [Fact]
        public void Lose()
        {
            session.Run("play");
            Throw(session);
            session.Run("fall");
            // A fall before any score only puts the ball back in its basket and shows the
            // tutorial, with no window open.
            Assert.Equal(Core.Game.CurrentBasket.transform.position, Core.Player.transform.position);
            Assert.True(Session.Scene.Tutorial.activeSelf);
            Assert.Null(HCommon.Windows.Open);

            Score(session);
            Throw(session);
            session.Run("fall");
            Assert.Equal("Lose", HCommon.Windows.Open);
            Assert.Equal(2, Save.GetBestScore());
            Assert.Equal(2, HCommon.Leaderboards.LastScore);
            Assert.Equal("death", Sounds.Last());
            Assert.False(Core.Player.gameObject.activeSelf);
            Assert.Equal("game_finished", HCommon.Analytics.Logged.Last().Name);
            // 3 beats the stored best of 2 once; offering 3 again fails, so an equal score is not
            // accepted.
            Assert.True(GamestateController.Instance.TrySetBestScore(3));
            Assert.False(GamestateController.Instance.TrySetBestScore(3));
        }

        [Fact]
        public void ContinueAfterLoss()
        {
            session.Run("play");
            Score(session);
            Throw(session);
            session.Run("fall");
            session.Run("continue");
            Assert.True(Core.Player.gameObject.activeSelf);
            Assert.Equal(Core.Game.CurrentBasket.transform.position, Core.Player.transform.position);
            Throw(session);
            Assert.True(Core.Player.isBallThrown);
        }

        [Fact]
        public void Restart()
        {
            session.Run("play");
            Score(session);
            Throw(session);
            // The coin collected and the basket chosen before restart must survive it, while the
            // score goes back to 0.
            session.Run("coin");
            session.Run("fall");
            session.Run("choose Baskets 2");
            Core core = Core.Instance;
            session.Run("restart");

            Assert.NotSame(core, Core.Instance);
            // This is the same overloaded == check as in ScoreInNewBasket: restart destroys the
            // old Core.
            Assert.True(core == null);
            Assert.Equal(0, HCommon.GameplayInterface.Score);
            Assert.Equal(2, Save.GetBestScore());
            Assert.Equal(1, HCommon.Shop.GetSoftCurrency());
            Assert.Equal("2", Save.GetCurrentBasket);
        }

        [Fact]
        public void PauseAndResume()
        {
            session.Run("play");
            Score(session);
            Score(session);
            // After two landings the target moves on its own; its Transform is kept to compare
            // positions across the pause.
            Transform moving = Session.Target.transform;
            session.Run("pause");
            Assert.Equal("Pause", HCommon.Windows.Open);
            Vector3 at = moving.position;
            Throw(session);
            Assert.False(Core.Player.isBallThrown);
            // While paused, the throw is ignored and the basket does not move.
            Assert.Equal(at, moving.position);

            session.Run("resume");
            Throw(session);
            Assert.True(Core.Player.isBallThrown);
            Assert.NotEqual(at, moving.position);
        }

        [Fact]
        public void MovingBaskets()
        {
            session.Run("play");
            Score(session);
            Throw(session);
            session.Run("land");
            Basket moving = Session.Target;
            // The positions expected after the waits below rely on this factor of 2.
            EngineHost.Set(Core.Difficulty, "horizontalBasketsSpeedFactor", 2f);
            session.Wait(1.02f);
            // A precision of 0 rounds both values to whole numbers, so any x from 5.5 up to 6.5
            // passes; one second later the basket is expected near -10.
            Assert.Equal(6f, moving.transform.position.x, 0);
            session.Wait(1f);
            Assert.Equal(-10f, moving.transform.position.x, 0);
            Assert.Equal(2, moving.GetComponent<LineRenderer>().positionCount);

            session.Run("wait 0.5");
            Throw(session);
            session.Run("land");
            // Once the ball lands in it, the moving basket is expected to stop and its line to be
            // hidden.
            Vector3 at = moving.transform.position;
            session.Wait(1);
            Assert.Equal(at, moving.transform.position);
            Assert.False(moving.GetComponent<LineRenderer>().enabled);
        }

        [Fact]
        public void Blockers()
        {
            // The test relies on seed 1 giving a target basket with a Blocker child.
            var seeded = new Session(1);
            seeded.Run("play");
            Throw(seeded);
            seeded.Run("land");
            Blocker blocker = Session.Target.GetComponentInChildren<Blocker>();
            // The blocker is expected to be hidden 0.1 s after landing, and back at full scale by
            // 1 s.
            seeded.Run("wait 0.1");
            Assert.False(blocker.gameObject.activeSelf);
            seeded.Run("wait 0.9");
            Assert.True(blocker.gameObject.activeSelf);
            Assert.Equal(Vector3.one, blocker.transform.localScale);

            Throw(seeded);
            seeded.Run("blocker");
            Assert.Equal("blockerBounce", Sounds.Last());
            seeded.Run("land");
            // After a landing in that basket, the blocker is expected to be hidden again within
            // 0.5 s.
            seeded.Run("wait 0.5");
            Assert.False(blocker.gameObject.activeSelf);
        }

        [Fact]
        public void ChooseSkin()
        {
            session.Run("play");
            Score(session);
            HCommon.Windows.ClickVanityItem("Backgrounds", "2");
            HCommon.Windows.ClickVanityItem("Baskets", "2");
            // Sprites print as their name and colours as RGBA with one decimal, so the string
            // joins the tile name, the bottom name and the glow colour (1, 0.5, 0, 1).
            Assert.Equal("background2-tile background2-bottom RGBA(1.0, 0.5, 0.0, 1.0)", Session.Scene.Tile.sprite + " " + Session.Scene.Bottom.sprite + " " + Session.Scene.Glow.color);
            Assert.All(Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "Top" || r.name == "Front"), r => Assert.StartsWith("basket2-", r.sprite.name));
            Assert.Equal("2", Save.GetCurrentBackground);
            // Clicking a Hats item is expected to throw.
            Assert.Throws<Exception>(() => HCommon.Windows.ClickVanityItem("Hats", "1"));

            // With every CustomisationItem deactivated, the clicks are still expected to change
            // the saved basket.
            foreach (CustomisationItem item in Object.FindObjectsOfType<CustomisationItem>())
            {
                item.gameObject.SetActive(false);
            }
            HCommon.Windows.ClickVanityItem("Backgrounds", "1");
            HCommon.Windows.ClickVanityItem("Baskets", "1");
            Assert.Equal("1", Save.GetCurrentBasket);
        }

        [Fact]
        public void Coins()
        {
            session.Run("play");
            Score(session);
            Throw(session);
            session.Run("coin");
            Assert.Null(Object.FindObjectOfType<Coin>());
            Assert.Equal(1, GamestateController.Instance.GetSoftCurrency());

            // Asking for more coins than held fails and opens the InGameShop window; asking for
            // the exact amount succeeds and leaves 0.
            Assert.False(GamestateController.Instance.TryConsumeSoftCurrency(2));
            Assert.Equal("InGameShop", HCommon.Windows.Open);
            Assert.True(GamestateController.Instance.TryConsumeSoftCurrency(1));
            Assert.Equal(0, GamestateController.Instance.GetSoftCurrency());
        }

        [Fact]
        public void SaveData()
        {
            SlingsSaveData save = Save, other = ScriptableObject.CreateInstance<SlingsSaveData>();
            save.SetCurrentBasket("2");
            // Setting the basket is expected to update the selected vanity items, with Backgrounds
            // still at 1.
            Assert.Equal(new[] { "1" }, save.GetSelectedVanityItems()["Backgrounds"]);
            Assert.Equal(new[] { "2" }, save.GetSelectedVanityItems()["Baskets"]);

            save.SetBestScore(5, false);
            other.SetBestScore(9, false);
            // Merging keeps the higher best score: 5 merged with 9 gives 9, and a later 3 leaves
            // 9.
            save.MergeSave(other);
            Assert.Equal(9, save.GetBestScore());
            other.SetBestScore(3, false);
            save.MergeSave(other);
            Assert.Equal(9, save.GetBestScore());

            save.SaveLocally();
            // SaveLocally is expected to make this same instance HCommon.Save.LocalSave.
            Assert.Same(save, HCommon.Save.LocalSave);
        }

        [Fact]
        public void AnalyticsParameters()
        {
            // Each value set before play is expected among game_started's parameters: 3 chips, 1
            // game, best 4 and 7 throws.
            HCommon.Save.GetGameStatisticsSaveData().Stats["throws"] = 7;
            HCommon.Shop.TryAddSoftCurrency(3);
            Save.SetBestScore(4, false);
            session.Run("play");
            var parameters = HCommon.Analytics.Logged.Last().AdditionalParameters;
            Assert.Equal(new object[] { 3, 1, 4, 7 }, new[] { "chips", "games_played", "best_score", "throws" }.Select(k => parameters[k]));
        }

        [Fact]
        public void BounceSoundsNeedSpeed()
        {
            var body = Core.Player.GetComponent<Rigidbody2D>();
            foreach (Action play in new Action[] { Core.Audio.PlayWallBounce, Core.Audio.PlayBlockerBounce, Core.Audio.PlayBoxBounce })
            {
                int before = Sounds.Count;
                // (3, 4) has magnitude exactly 5 and must stay silent; (3, 4.01) has magnitude
                // about 5.008 and must play one sound, for each of the three bounce calls.
                body.velocity = new Vector2(3, 4);
                play();
                Assert.Equal(before, Sounds.Count);
                body.velocity = new Vector2(3, 4.01f);
                play();
                Assert.Equal(before + 1, Sounds.Count);
            }
        }

        [Fact]
        public void DevelopmentObjects()
        {
            // The development objects are absent from the startup scene, though the console can
            // still be added by hand.
            Assert.Null(Object.FindObjectOfType<CheatButton>());
            Assert.Null(Object.FindObjectOfType<PresetName>());
            Assert.NotNull(new GameObject("Console").AddComponent<SlingsDeveloperConsole>());
            var preset = ScriptableObject.CreateInstance<BasketsPreset>();
            // A preset accepts a basket with a null first argument and keeps it as one entry.
            preset.AddBasket(new BasketSpawnData(null, Vector2.zero));
            Assert.Single(preset.BasketsList);
        }

        [Fact]
        public void RatioVector()
        {
            // GetRatioVector(2) is expected to give 28.125 by 62.5, and 62.5 is also StartGame's
            // camera size.
            Vector2 half = BounduaryController.GetRatioVector(2);
            Assert.Equal(28.125f, half.x, 3);
            Assert.Equal(62.5f, half.y, 3);
        }
    }
}
