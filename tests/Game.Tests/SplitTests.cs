using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SplitTests
    {
        [Fact]
        public void SliceCutsCentresRecordsHomesAndShuffles()
        {
            Engine.Reset();
            Engine.Echo = false;
            Random.InitState(1);
            Host.Build.Camera();
            C_Split.Delta = 0; C_Split.XCorection = 0; C_Split.YCorection = 0;
            var tiles = new SpriteRenderer[12];
            Vector3[] home = new Vector3[12], tight = new Vector3[12];
            C_Split.slice(new Texture2D(1000, 800), 4, 3, tiles, home, tight);

            Assert.All(tiles, t => Assert.Equal("Image_Puzzle", t.tag));
            Assert.Equal(12, tiles.Select(t => t.name).Distinct().Count());
            Assert.Equal(0f, home.Average(p => p.x), 3);
            Assert.Equal(0f, home.Average(p => p.y), 3);
            var size = tiles[0].GetComponent<Collider>().bounds.size;
            Assert.Equal(size.x, home[3].x - home[0].x, 3);
            Assert.Equal(size.y, home[1].y - home[0].y, 3);
            var now = tiles.Select(t => t.transform.position).ToList();
            Assert.All(home, p => Assert.Contains(now, q => Vector3.Distance(p, q) < 1e-3f));
            Assert.Contains(Enumerable.Range(0, 12), i => Vector3.Distance(now[i], home[i]) > 1e-3f);
        }
    }
}
