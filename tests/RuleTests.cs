/*
 * Checks three rules: weighted preset picks filtered by side, a boundary whose first upward move
 * is shortened, and a drag vector pointing from the current touch back to the start.
 */
using System.Linq;
using H.Games.Slings.Baskets;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Drag;
using H.Games.Slings.Example;
using H.Games.Slings.Utilities;
using UnityEngine;
using Xunit;

namespace H.Games.Slings.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        private readonly Session session = new Session();

        [Fact]
        public void PresetPickIsWeightedAndFilteredBySideAndScore()
        {
            var configs = new[]
            {
                StartupScene.Spawn(null, SpawnType.Both, 5, null), StartupScene.Spawn(null, SpawnType.OnRight, 3, null), StartupScene.Spawn(null, SpawnType.Both, 2, new Vector2(0, 0)),
                StartupScene.Spawn(null, SpawnType.OnLeft, 10, null), StartupScene.Spawn(null, SpawnType.Both, 10, new Vector2(1, -1))
            };
            var asset = ScriptableObject.CreateInstance<BasketsDataAsset>();
            EngineHost.Set(asset, "basketsPresets", configs.ToList());

            // Only configs 0 to 2 may be picked for the right side, because config 3 is left-only
            // and config 4 is excluded by its vector.
            var counts = Enumerable.Range(0, 3000).Select(_ => asset.GetRandomBasket(SpawnType.OnRight)).GroupBy(c => c).ToDictionary(g => g.Key, g => g.Count());
            Assert.Equal(3, counts.Count);
            // Weights 5:3:2 over 3000 draws expect 1500, 900 and 600 picks, each with a sampling
            // margin.
            Assert.InRange(counts[configs[0]], 1350, 1650);
            Assert.InRange(counts[configs[1]], 780, 1020);
            Assert.InRange(counts[configs[2]], 480, 720);
        }

        [Fact]
        public void OnlyTheFirstMoveUpIsShortened()
        {
            Transform bounds = Core.Bounduary.transform;
            float y = bounds.position.y;
            Core.Bounduary.MoveUp(40);
            // The first MoveUp(40) raises the boundary by only 25, and the second adds the full
            // 40, reaching 65.
            Assert.Equal(y + 25, bounds.position.y, 3);
            Core.Bounduary.MoveUp(40);
            Assert.Equal(y + 65, bounds.position.y, 3);
        }

        [Fact]
        public void DragVectorPointsAgainstTheFinger()
        {
            var drag = new DragModule();
            drag.StartDrag(new Vector3(0, 5, 7));
            // Start minus current gives (0, 3, 6), and dropping the z part leaves (0, 3, 0).
            Assert.Equal(new Vector3(0, 3, 0), drag.GetDragVector(new Vector3(0, 2, 1)));
        }
    }
}
