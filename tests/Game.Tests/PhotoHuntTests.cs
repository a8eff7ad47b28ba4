/*
 * Covers the photo hunt: the my_game menu with its three modes and pulsing halos, and the fotogame
 * round in which an animal wants one to three cards. Animal finds the spawned animal as a clone
 * without C_Item, and Cards lists the objects that carry C_Item. Wanted reads the card ids from
 * whichever animal button component the animal has. A round is won when every wanted card is
 * tapped, which brings the shutter, the photo view and then a fresh animal with new cards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PhotoHuntTests
    {
        /// <summary>The photo menu, through the scene table, then a press and release on a mode.</summary>
        static void Open(int mode)
        {
            Play.Start("kids");
            Engine.LoadScene("my_game");
            Play.Do("wait 0.1", "tap Mode" + mode, "wait 0.1");
        }

        /// <summary>
        /// Takes the first clone without C_Item, and Enumerable.First throws if there is none.
        /// </summary>
        static GameObject Animal() { return Engine.Objects.First(g => g.name.EndsWith("(Clone)") && g.GetComponent<C_Item>() == null); }
        static List<GameObject> Cards() { return Engine.Objects.Where(g => g.GetComponent<C_Item>() != null).ToList(); }
        static bool Active(string name) { return Play.Find(name).activeInHierarchy; }

        static List<int> Wanted()
        {
            var a = Animal();
            var one = a.GetComponent<C_AnimalButtOne>();
            var two = a.GetComponent<C_AnimalButtTwo>();
            // Tries C_AnimalButtOne, then C_AnimalButtTwo, and otherwise needs C_AnimalButtThree
            // to be present.
            return one != null ? one.mv_CardsId : two != null ? two.mv_CardsId : a.GetComponent<C_AnimalButtThree>().mv_CardsId;
        }

        [Fact]
        public void MenuHoldShowsTheHaloAndReleaseOpensTheMode()
        {
            Play.Start("kids");
            Play.Do("tap Play", "wait 1", "tap Hunter", "wait 1", "tap Hunter", "wait 1.5");
            Assert.Equal("my_game", Play.Scene);
            // Pressing at x 5 lights Halo3, and sliding to x 0 moves the light to Halo2 alone. The
            // release there opens mode 2, whose animal carries C_AnimalButtTwo.
            Play.Do("down 5 -0.5");
            Assert.True(Active("Halo3"));
            Play.Do("move 0 -0.5");
            Assert.True(Active("Halo2"));
            Assert.False(Active("Halo3") || Active("Halo1"));
            Play.Do("up 0 -0.5", "wait 0.1");
            Assert.Equal("fotogame", Play.Scene);
            Assert.NotNull(Animal().GetComponent<C_AnimalButtTwo>());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MenuPulsesAHaloOtherThanTheLastTwoAndGoesBack()
        {
            Play.Start("kids");
            Engine.LoadScene("my_game");
            var pulses = new List<int>();
            var was = new bool[3];
            // Watches 1600 steps of 0.02 s, 32 seconds of menu, and counts each off-to-on change
            // of a halo as one pulse.
            for (int f = 0; f < 1600; f++)
            {
                Play.Wait(0.02f);
                for (int i = 0; i < 3; i++)
                {
                    bool on = Active("Halo" + (i + 1));
                    if (on && !was[i]) pulses.Add(i);
                    was[i] = on;
                }
            }
            Assert.Equal(6, pulses.Count);
            // From the third pulse on, each halo differs from the two before it. For example 0, 2,
            // 1, 0 passes but 0, 1, 0 fails.
            for (int i = 2; i < pulses.Count; i++) Assert.DoesNotContain(pulses[i], new[] { pulses[i - 1], pulses[i - 2] });
            Play.Do("tap Exit", "wait 0.1");
            Assert.Equal("mainmenu", Play.Scene);
            Engine.LoadScene("my_game");
            Play.Do("key Escape", "wait 0.1");
            Assert.Equal("mainmenu", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Theory, InlineData(1), InlineData(2), InlineData(3)]
        public void ARoundIsWonByFindingEveryWantedCard(int mode)
        {
            Open(mode);
            // Waiting 2 s per wanted card lets each wanted card's sound play, named m followed by
            // 20 plus the card's id.
            Play.Wait(2 * mode);
            var wanted = Wanted();
            Assert.Equal(mode, wanted.Count);
            Assert.All(wanted, id => Assert.True(Play.Printed("sound: m" + (20 + id) + " [Manager]")));
            var wrong = Cards().First(c => !wanted.Contains(c.GetComponent<C_Item>().Id));
            // Taps use the card's name without the (Clone) suffix. A wrong card tilts and plays
            // m43 but does not count.
            Play.Do("tap " + wrong.name.Replace("(Clone)", ""));
            Assert.NotEqual(0f, wrong.transform.eulerAngles.z);
            Assert.True(Play.Printed("sound: m43 [Manager]"));
            var animal = Animal();
            foreach (var id in wanted) Play.Do("tap Card" + id);
            // The shutter shows by 1.1 s and is gone 1 s later, when the photo view appears.
            Play.Wait(1.1f);
            Assert.True(Active("Shutter"));
            Play.Wait(1f);
            Assert.False(Active("Shutter"));
            Assert.True(Active("FotoView") && Play.Printed("sound: photo [FotoView]"));
            Assert.Equal(new Vector3(0, -0.3f, 0), animal.transform.position);
            Assert.Empty(Cards());
            Play.Wait(2.5f);
            Assert.False(Active("FotoView"));
            // The comparison with null uses Unity's check for destroyed objects, because the
            // reference itself is still set.
            Assert.True(animal == null);
            Assert.Equal(new Vector3(-5.5f, -0.5f, 0), Animal().transform.position);
            Assert.Contains(Cards().Count, new[] { 4, 6 });
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NewRoundButtonExitAndEscape()
        {
            Open(1);
            var animal = Animal();
            // NewRound replaces the animal at once, within 0.1 s.
            Play.Do("tap NewRound", "wait 0.1");
            Assert.True(Play.Printed("sound: foto effect2 [FotoGame]"));
            Assert.True(animal == null);
            Assert.NotNull(Animal());
            Play.Do("tap Exit", "wait 0.1");
            Assert.Equal("my_game", Play.Scene);
            // Escape from inside a mode also goes back to my_game.
            Play.Do("tap Mode3", "wait 0.1", "key Escape", "wait 0.1");
            Assert.Equal("my_game", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ACardFoundTwiceCountsOnce()
        {
            Open(2);
            var wanted = Wanted();
            // The second tap on the card, already dimmed to half alpha, does not count, so the
            // shutter waits for the other wanted card.
            Play.Do("tap Card" + wanted[0], "wait 1.2", "tap Card" + wanted[0], "wait 1.2");
            Assert.False(Active("Shutter"));
            Assert.Equal(0.5f, Play.Find("Card" + wanted[0] + "(Clone)").GetComponent<SpriteRenderer>().color.a);
            Play.Do("tap Card" + wanted[1], "wait 1.1");
            Assert.True(Active("Shutter"));
        }

        [Fact]
        public void TheHintShakesOnlyTheUnfoundWantedCard()
        {
            Open(3);
            var wanted = Wanted();
            Play.Do("tap Card" + wanted[0], "tap Card" + wanted[1]);
            var shaken = new HashSet<int>();
            // Samples 30 seconds after two of the three wanted cards are found, recording every
            // card that tilts. Only the third wanted id may appear.
            for (int f = 0; f < 1500; f++)
            {
                Play.Wait(0.02f);
                foreach (var c in Cards()) if (c.transform.eulerAngles.z != 0) shaken.Add(c.GetComponent<C_Item>().Id);
            }
            Assert.Equal(new[] { wanted[2] }, shaken);
        }

        [Fact]
        public void TheLastCardTappedAgainDuringThePauseFinishesTheRoundOnce()
        {
            Open(1);
            var part = Animal().transform.GetChild(0).GetComponent<SpriteRenderer>();
            int order = part.sortingOrder;
            string tap = "tap Card" + Wanted()[0];
            // Tapping the last card again during the pause after the win must finish the round
            // once. The animal's first part then rises by exactly 5 in sorting order.
            Play.Do(tap, "wait 0.5", tap, "wait 1");
            Assert.Equal(order + 5, part.sortingOrder);
        }

        [Fact]
        public void LoadParamsOpenTheQueuedPartsOnce()
        {
            Play.Start("kids");
            // The 2 is queued before my_game loads. After two loads FotoLevelsOpen is 2, so the
            // queue was applied only once.
            C_FotoMenu.f_SetLoadParams(2);
            Engine.LoadScene("my_game");
            Play.Wait(0.1f);
            Engine.LoadScene("my_game");
            Play.Wait(0.1f);
            Assert.Equal(2, PlayerPrefs.GetInt("FotoLevelsOpen"));
        }
    }
}
