/*
 * Plays the bubble scene through scripted input and checks its toys, basket and scene changes.
 * Open loads the scene straight after a kids start, while the first test reaches it through the
 * menus. PopUntil keeps tapping whatever Flying returns, and BasketDown builds on it to reach the
 * state where the basket is down. Drop presses at a toy, reads which object C_BubbleGC picked,
 * then drags it and releases. The tests read static C_BubbleGC fields, so each one begins with
 * Play.Start before asserting on them.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BubbleTests
    {
        static void Open()
        {
            Play.Start("kids");
            Engine.LoadScene("bubble");
            Play.Wait(0.1f);
        }

        /// <summary>
        /// Copied into an array so callers count and search one fixed snapshot.
        /// </summary>
        static GameObject[] Toys() { return Engine.Objects.Where(g => g.GetComponent<C_Toy>() != null).ToArray(); }
        /// <summary>
        /// The spot is looked up at index id - 1, so toy ids start at 1; Unity's Vector3 equality
        /// allows only tiny float differences, so a toy must rest on its spot, not just near it.
        /// </summary>
        static bool InSpot(GameObject t) { var c = t.GetComponent<C_Toy>(); return t.transform.position == c.ml_ToysBusPos[c.id - 1]; }

        /// <summary>
        /// Only active objects tagged bubble whose 2D collider is still enabled and whose y is
        /// below 3.9 count; the first in Engine.Objects order is returned, or null when there is
        /// none.
        /// </summary>
        static GameObject Flying() { return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == "bubble" && g.GetComponent<BoxCollider2D>().enabled && g.transform.position.y < 3.9f); }

        /// <summary>Taps flying bubbles until the condition holds.</summary>
        static void PopUntil(Func<bool> done)
        {
            // At most 500 rounds; with no bubble in flight a round only waits half a second, and
            // the assert below fails the test if the condition never comes.
            for (int i = 0; i < 500 && !done(); i++)
            {
                var b = Flying();
                if (b == null) Play.Wait(0.5f); else Play.Do("tap " + b.name);
            }
            Assert.True(done());
        }

        /// <summary>Six toys out and the basket down with one toy in it.</summary>
        static void BasketDown()
        {
            PopUntil(() => C_BubbleGC.block);
            Play.Wait(15);
            Assert.True(C_BubbleGC.sbor);
        }

        /// <summary>Drags the toy that the pointer picks at this toy's place; returns it.</summary>
        static GameObject Drop(GameObject toy, string to)
        {
            var p = toy.transform.position;
            // Invariant culture keeps a dot as the decimal separator whatever the machine's
            // locale.
            Play.Do(string.Format(CultureInfo.InvariantCulture, "down {0} {1}", p.x, p.y));
            // Read right after the press and before the move, so it is the object the pointer
            // picked there, which may differ from toy.
            var picked = UnityEngine.Object.FindObjectOfType<C_BubbleGC>().active_gmo;
            Play.Do("move " + to, "wait 1", "up " + to);
            return picked;
        }

        [Fact]
        public void RoundFillsTheBasketAndSendsItUp()
        {
            Play.Start("kids");
            // Reaches the scene through the main menu, tapping Bubble twice, rather than loading
            // it directly as Open does.
            Play.Do("wait 1", "tap Play", "wait 1", "tap Bubble", "wait 1", "tap Bubble", "wait 1");
            Assert.Equal("bubble", Play.Scene);
            var gc = UnityEngine.Object.FindObjectOfType<C_BubbleGC>();
            PopUntil(() => Engine.Objects.Any(g => g.name.StartsWith("anime")));
            Assert.True(Play.Printed("sound: pop"));
            BasketDown();
            Assert.Equal(-0.5f, gc.mv_Basket.transform.position.y, 1);
            // Five toys still to place and one already in its spot, six in all.
            Assert.Equal(5, C_BubbleGC.toys_count);
            Assert.Equal(1, Toys().Count(InSpot));
            // Each snaps into its own spot; the last one sends the basket up at once.
            for (int i = 0; i < 5; i++) Assert.True(InSpot(Drop(Toys().First(t => !InSpot(t)), "0 -2.8")) || i == 4);
            Assert.Equal(6, C_BubbleGC.ml_ToysBasket.Count);
            Assert.True(Play.Printed("sound: basket up"));
            Play.Wait(5);
            Assert.Empty(Toys());
            Assert.Equal(7f, gc.mv_Basket.transform.position.y, 1);
            PopUntil(() => Toys().Length > 0);
            Assert.InRange(gc.t_multipl, gc.max_creation - 0.1f, gc.max_creation);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnimeTapPlaysItsSoundAndABurstThatGoes()
        {
            Open();
            Play.Do("tap Anime0");
            Assert.True(Play.Printed("sound: decor0"));
            Assert.Contains(Engine.Objects, g => g.name.StartsWith("anime"));
            Play.Wait(7);
            Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("anime"));
        }

        [Fact]
        public void ExitAndEscapeLoadTheMainMenu()
        {
            Open();
            Play.Do("tap Exit", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
            Engine.LoadScene("bubble");
            Play.Do("wait 0.2", "key Escape", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
        }

        [Fact]
        public void LoadParamsAddOnceToOpenLevels()
        {
            Play.Start("kids");
            PlayerPrefs.SetInt("BubbleLevelsOpen", 1);
            // 1 open plus 2 from f_SetLoadParams gives 3; loading again without calling it leaves
            // 3, so the added count applies to one load only.
            C_BubbleGC.f_SetLoadParams(2);
            Engine.LoadScene("bubble");
            Play.Wait(0.1f);
            Assert.Equal(3, PlayerPrefs.GetInt("BubbleLevelsOpen"));
            Engine.LoadScene("bubble");
            Play.Wait(0.1f);
            Assert.Equal(3, PlayerPrefs.GetInt("BubbleLevelsOpen"));
        }

        [Fact]
        public void ToyDropsOnceARoundAndNoneAfterTheSixth()
        {
            Open();
            // One pop a second, so that bubbles are still flying when the sixth toy drops.
            for (int i = 0; i < 200 && !C_BubbleGC.block; i++) { Play.Wait(1); if (Flying() != null) Play.Do("tap " + Flying().name); }
            int after = 0;
            // Counts taps until no bubble is flying; at least eight must still be in the air after
            // the sixth toy, and none of them may bring a seventh.
            for (var b = Flying(); b != null; b = Flying(), after++) Play.Do("tap " + b.name);
            Assert.True(after >= 8, "after " + after);
            Assert.Equal(6, Toys().Length);
            Assert.Equal(6, Toys().Select(t => t.GetComponent<C_Toy>().id).Distinct().Count());
        }

        [Fact]
        public void DropOutsideTheBasketDoesNotCount()
        {
            Open();
            BasketDown();
            // At y -1.5 the drop misses the basket, so toys_count stays 5 and the toy keeps a
            // non-kinematic Rigidbody.
            var toy = Drop(Toys().First(t => !InSpot(t)), "0 -1.5");
            Play.Wait(0.1f);
            Assert.True(Play.Printed("sound: m43"));
            Assert.Equal(5, C_BubbleGC.toys_count);
            Assert.False(InSpot(toy));
            Assert.False(toy.GetComponent<Rigidbody>().isKinematic);
            // Dragging the same toy again, now from where it lies, to y -1.6 counts it and puts it
            // in its spot.
            Drop(toy, "0 -1.6");
            Assert.Equal(4, C_BubbleGC.toys_count);
            Assert.True(InSpot(toy));
        }

        [Fact]
        public void ABubblePoppedAsTheLastToysGoInLetsTheBasketLiftAway()
        {
            Open();
            for (int i = 0; i < 200 && !C_BubbleGC.block; i++) { Play.Wait(1); if (Flying() != null) Play.Do("tap " + Flying().name); }
            // Polls for sbor every 0.1 s, for up to 20 s.
            for (int i = 0; i < 200 && !C_BubbleGC.sbor; i++) Play.Wait(0.1f);
            // Quick drops, with a bubble popped after the second: its pop ends as the basket lifts.
            for (int i = 0; i < 10 && C_BubbleGC.toys_count > 0; i++)
            {
                var p = Toys().First(t => !InSpot(t)).transform.position;
                // Each drop holds only 0.4 s, shorter than Drop's one-second hold; the loop ends
                // once toys_count reaches 0.
                Play.Do(string.Format(CultureInfo.InvariantCulture, "down {0} {1}", p.x, p.y), "move 0 -2.8", "wait 0.4", "up 0 -2.8");
                if (i == 1) Play.Do("tap " + Flying().name);
            }
            Play.Wait(10);
            // Ten seconds later block must be clear again and the basket up at y 7, with no engine
            // errors from the popped bubble.
            Assert.False(C_BubbleGC.block);
            Assert.Equal(7f, UnityEngine.Object.FindObjectOfType<C_BubbleGC>().mv_Basket.transform.position.y, 1);
            Assert.Empty(Engine.Errors);
        }
    }
}
