/*
 * Checks shared scene components: the puzzles map, the cameras, the music controller, the dot
 * burst and a few helper extensions. Map starts the puzzles run and opens the Car block's map,
 * where the bird, ducks, hand and child are found; timings in those tests count from 0.3 s after
 * the tap. Each test starts its own run, so none depends on another.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ComponentTests
    {
        /// <summary>The puzzles' company list and the map of the Car block (0.3 s in).</summary>
        static void Map()
        {
            Play.Start("puzzles");
            Play.Do("tap Kompany", "tap Car", "wait 0.3");
        }

        [Fact]
        public void MapBirdShowsFourSecondsOfSixteenAndChirpsFromItsAnimation()
        {
            Map();
            var fly = Play.Find("BirdFly");
            // At 0.3 + 3.3 = 3.6 s the bird shows and has chirped; at 4.2 s it is hidden, still
            // hidden at 15.8 s, and shown again at 16.3 s.
            Play.Wait(3.3f);
            Assert.True(Play.Printed("sound: chirp [BirdFly]"));
            Assert.True(fly.activeSelf);
            Play.Wait(0.6f);
            Assert.False(fly.activeSelf);
            Play.Wait(11.6f);
            Assert.False(fly.activeSelf);
            Play.Wait(0.5f);
            Assert.True(fly.activeSelf);
            var chirp = fly.GetComponent<AnimationEventExample>();
            // With the event's argument cleared, the next chirp logs the missing-clip message; a
            // null audioSource then logs it a second time.
            fly.GetComponent<AnimEvent>().arg = null;
            Play.Wait(3);
            Assert.True(Play.Printed("log: Audio source or clip missing"));
            chirp.audioSource = null;
            chirp.PlayAudioClip(Build.Clip("x"));
            Assert.Equal(2, Engine.Output.Count(l => l.Contains("clip missing")));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MapDucksRunAtTheirOwnSpeedsQuackAndSortByHeight()
        {
            Map();
            var ducks = Enumerable.Range(0, 3).Select(i => Play.Find("Duck" + i)).ToList();
            var speeds = ducks.Select(d => d.GetComponent<Animator>().speed).ToList();
            Assert.All(speeds, s => Assert.InRange(s, 0.5f, 1.5f));
            Assert.Equal(3, speeds.Distinct().Count());
            Assert.Equal(new[] { 25, 30, 35 }, ducks.Select(d => d.GetComponent<Renderer>().sortingOrder));
            // Moved to y 1.5, Duck0 has sort order -15 within 12.1 s, so the order follows height.
            ducks[0].transform.position = new Vector3(0, 1.5f, 0);
            Play.Wait(12.1f);
            Assert.Equal(-15, ducks[0].GetComponent<Renderer>().sortingOrder);
            Assert.All(ducks, d => Assert.True(Play.Printed("sound: kra [" + d.name + "]")));
        }

        [Fact]
        public void MapHandHintDragsEveryPeriodUntilStoppedAndShowsOrHides()
        {
            Map();
            var anim = Play.Find("Hand").GetComponent<Animator>();
            // At 4.8 s the hand is not yet dragging; by 5.2 s it is.
            Play.Wait(4.5f);
            Assert.False(anim.GetBool("drag"));
            Play.Wait(0.4f);
            Assert.True(anim.GetBool("drag"));
            Play.Do("call Hand f_Stop");
            Assert.False(anim.GetBool("drag"));
            // After Hide and six seconds the hand stays inactive and its drag flag stays off.
            Play.Do("call Hand Hide", "wait 6");
            Assert.False(anim.gameObject.activeSelf);
            Assert.False(anim.GetBool("drag"));
            Play.Do("call Hand Show");
            Assert.True(anim.gameObject.activeSelf);
        }

        [Fact]
        public void MapChildWearsTheSpritesOfItsSheetAndKeepsTheOthers()
        {
            Map();
            var sheet = Resources.LoadAll<Sprite>("Characters/Girl");
            var worn = Play.Find("Child").GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite).ToList();
            // Assert.Same checks the very sprite objects of the sheet, in sheet order; the third
            // renderer keeps its own Bow sprite.
            Assert.Same(sheet[0], worn[0]);
            Assert.Same(sheet[1], worn[1]);
            Assert.Equal("Bow", worn[2].name);
        }

        [Fact]
        public void CamerasSizeFromTheScreenAndEdgesPinToIt()
        {
            Play.Start("puzzles");
            var cam = Camera.main;
            // A size set by hand is replaced within the next frames, here by 5.
            cam.orthographicSize = 2;
            Play.Wait(0.1f);
            Assert.Equal(5f, cam.orthographicSize);
            cam.GetComponent<PixelDensityCamera>().pixelsToUnits = 100;
            Play.Wait(0.1f);
            // 3.6 matches 720 / (2 × 100), a 720-pixel-high screen at 100 pixels per unit.
            Assert.Equal(3.6f, cam.orthographicSize, 3);
            Engine.LoadScene("CarLevel");
            Play.Wait(0.1f);
            Assert.Equal(5f, Camera.main.orthographicSize);
            var sw = Camera.main.GetComponent<ScaleWidthCamera>();
            sw.targetWidth = 640;
            sw.pixelsToUnits = 100;
            Play.Wait(0.1f);
            // 1.8 matches 640 / 100 / 2 = 3.2 scaled by 720 / 1280, the same screen's height over
            // its width.
            Assert.Equal(1.8f, Camera.main.orthographicSize, 3);
            // ±8.89 is 5 × 16 / 9, the half-width of a 16:9 view at size 5, not at the new 1.8.
            Assert.Equal(-8.89f, Play.Find("LeftEdge").transform.position.x, 2);
            Assert.Equal(8.89f, Play.Find("RightEdge").transform.position.x, 2);
            Assert.Equal(7.5f, Play.Find("TargetButton").transform.position.x, 2);
            Assert.Equal(-8.2f, Play.Find("BackButton").transform.position.x, 2);
        }

        [Fact]
        public void MusicControllerKeepsItsSourcesAcrossLoads()
        {
            Play.Start("kids");
            Play.Do("tap Play", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
            Assert.Equal(4, Play.Find("MusicController").GetComponents<AudioSource>().Length);
        }

        [Fact]
        public void DotToyThrowsTenToTwentyNineColouredPointsThatGoAfterTheirLifetime()
        {
            Play.Start("kids");
            Engine.LoadScene("point");
            Play.Do("wait 0.5", "tap Anime", "wait 0.1");
            var burst = Play.Find("Burst(Clone)").GetComponent<C_AnimePoint>();
            var points = burst.GetComponentsInChildren<SpriteRenderer>();
            // GetComponentsInChildren includes the burst's own renderer, so 11 to 30 renderers
            // mean 10 to 29 points; Skip(1) leaves that first one out of the colour check, which
            // compares red, green and blue but not alpha.
            Assert.InRange(points.Length, 11, 30);
            Assert.All(points.Skip(1), p => Assert.Contains(burst.colors, c => c.r == p.color.r && c.g == p.color.g && c.b == p.color.b));
            Assert.All(points, p => Assert.InRange(p.GetComponent<Rigidbody>().velocity.y, 5, 9));
            // The burst still exists at 2.8 s and is gone by 3 s.
            Play.Wait(2.8f);
            Assert.NotNull(Play.Find("Burst(Clone)"));
            Play.Wait(0.2f);
            Assert.Null(Play.Find("Burst(Clone)"));
        }

        [Fact]
        public void DataHelpersDoWhatTheirCommentsSay()
        {
            Play.Start("kids", "start");
            var root = new GameObject("root");
            var a = Build.Obj("a", 0, 0, 1, root.transform);
            var b = Build.Obj("b", 0, 0, 3, root.transform);
            var c = Build.Obj("c", 0, 0, 2, root.transform);
            Build.Obj("d", 0, 0, 5, a.transform);
            b.SetActive(false);
            // The sort puts c first, then a, with the inactive b last.
            root.SortChildren();
            Assert.Equal(new[] { c, a, b }, root.transform.Cast<Transform>().Select(t => t.gameObject));

            var d = new MultiKeyDictionary<int, string, int>();
            // Indexing an outer key creates its inner dictionary, so the assignment works on an
            // empty d.
            d[1]["x"] = 2;
            Assert.True(d.ContainsKey(1, "x"));
            Assert.False(d.ContainsKey(1, "y"));
            Assert.False(d.ContainsKey(2, "x"));
            Assert.Single(d);
            // Reading the missing key 3 adds an empty inner dictionary, which raises the outer
            // count from 1 to 2.
            Assert.Empty(d[3]);
            Assert.Equal(2, d.Count);
            // The base Dictionary indexer creates nothing and throws for key 4.
            Assert.Throws<KeyNotFoundException>(() => ((Dictionary<int, Dictionary<string, int>>)d)[4]);

            // True for a subclass and for the type itself, false for a base type.
            Assert.True(typeof(Camera).IsSameOrSubclassOf(typeof(Behaviour)));
            Assert.True(typeof(Behaviour).IsSameOrSubclassOf(typeof(Behaviour)));
            Assert.False(typeof(Component).IsSameOrSubclassOf(typeof(Behaviour)));
        }
    }
}
