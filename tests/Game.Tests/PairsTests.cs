/*
 * Plays the pairs card game in the paru scene: cards are dealt face up, turn face down, and are
 * cleared when two with the same Indecator are opened. Open starts the kids program so its
 * boot-scene managers exist, sets the prefs for open levels and rating, loads paru and waits out
 * the dealing. Up and Down read a card's y rotation, and Click taps its world position. PlayLevel
 * opens every matching pair in turn.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PairsTests
    {
        // The boot scene's managers (sounds, rate-me) stay; the pairs scene opens with the prefs given.
        static void Open(int open = 2, int rated = 0)
        {
            Play.Start("kids");
            PlayerPrefs.SetInt("CarteLevelsOpen", open);
            PlayerPrefs.SetInt("RateMeRated", rated);
            Engine.LoadScene("paru");
            // The 3.2 s wait lets the face-up preview end before a test clicks. The first test
            // shows cards still up 0.6 s after loading.
            Play.Wait(3.2f);
        }

        static CarteElement[] Cards() { return Object.FindObjectsOfType<CarteElement>(); }
        /// <summary>
        /// Face up reads as y 180 and face down as y 0, within 0.1 degree, so a card in mid-turn
        /// counts as neither.
        /// </summary>
        static bool Up(CarteElement c) { return Mathf.Abs(c.transform.eulerAngles.y - 180f) < 0.1f; }
        static bool Down(CarteElement c) { return Mathf.Abs(c.transform.eulerAngles.y) < 0.1f; }

        static void Click(CarteElement c)
        {
            var p = c.transform.position;
            // The invariant culture keeps a decimal point in the command whatever the machine's
            // locale.
            Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
        }

        static void PlayLevel()
        {
            // The groups are taken as a list before any click, so removing cards cannot disturb
            // the loop. With two cards to a group, the first and last are the two halves. The 0.8
            // s wait lets each pair clear before the next.
            foreach (var pair in Cards().GroupBy(c => c.Indecator).ToList()) { Click(pair.First()); Click(pair.Last()); Play.Wait(0.8f); }
        }

        [Fact]
        public void ALevelPlayedToTheEndDealsTheNext()
        {
            Play.Start("kids");
            // Each menu item is tapped twice. The loop then polls up to 200 steps of 0.02 s, four
            // seconds in all, for paru to load.
            Play.Do("tap Play", "wait 1", "tap Paru", "wait 1", "tap Paru");
            for (int i = 0; i < 200 && Play.Scene != "paru"; i++) Play.Wait(0.02f);
            Play.Wait(0.6f);
            Assert.Equal(4, Cards().Length);
            Assert.All(Cards(), c => Assert.True(Up(c)));
            // A click during the preview plays no turn sound, and the cards still go face down on
            // their own.
            Click(Cards()[0]);
            Play.Wait(2.6f);
            Assert.All(Cards(), c => Assert.True(Down(c)));
            Assert.False(Play.Printed("sound: turn"));
            // Clearing the 4-card level brings fireworks, and four seconds later the next level
            // deals 6 cards.
            PlayLevel();
            Assert.Empty(Cards());
            Assert.NotNull(Play.Find("Fireworks(Clone)"));
            Play.Wait(4f);
            Assert.Equal(6, Cards().Length);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AtMostTwoCardsOpenAndAMismatchTurnsBack()
        {
            Open();
            var cards = Cards();
            var a = cards[0];
            var b = cards.First(c => c.Indecator != a.Indecator);
            var third = cards.First(c => c != a && c != b);
            // With a and b open, the click on the third card is ignored, so it stays down and
            // inactive.
            Click(a); Click(b); Click(third);
            Play.Wait(0.5f);
            Assert.True(a.Active && b.Active && Up(a) && Up(b));
            Click(third);
            Assert.True(Down(third) && !third.Active);
            // After 0.6 s the mismatched pair has turned back and the mismatch sound has played.
            Play.Wait(0.6f);
            Assert.All(cards, c => Assert.True(Down(c) && !c.Active));
            Assert.True(Play.Printed("sound: mismatch"));
            // A true pair is then removed, leaving 2 of the 4 cards.
            Click(a); Click(cards.First(c => c != a && c.Indecator == a.Indecator));
            Play.Wait(0.8f);
            Assert.Equal(2, Cards().Length);
        }

        [Fact]
        public void PastTheOpenCountTheNextDealWrapsToLevelZero()
        {
            // With CarteLevelsOpen at 1, the deals go 4 cards, then 6, then back to 4 at Level 0.
            Open(1);
            PlayLevel();
            Play.Wait(7.2f);
            Assert.Equal(6, Cards().Length);
            PlayLevel();
            Play.Wait(4.2f);
            Assert.Equal(4, Cards().Length);
            Assert.Equal(0, Carte.Instance.Level);
        }

        [Fact]
        public void ExitAsksForARatingUntilRatedThenGoesToTheMenuWithBanners()
        {
            Open();
            Play.Do("tap Exit", "wait 0.2");
            Assert.Equal("RateMeScene", Play.Scene);
            // A positive star opens the store page; any star records the rating.
            Play.Do("tap Star5", "wait 0.2");
            Assert.True(Play.Printed("open: market://details?id=com.example"));
            Assert.Equal("mainmenu", Play.Scene);
            // Output is cleared so that the banner line checked below can only come from this
            // Escape.
            Engine.LoadScene("paru");
            Engine.Output.Clear();
            Play.Do("wait 0.2", "key Escape", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
            Assert.True(Play.Printed("ad: banner Universal_Banner_320x50 loaded at Bottom_Centered"));
        }

        [Fact]
        public void AnimeTapsPlayTheirSoundAndBurst()
        {
            Open();
            // Two taps give two bursts, whose six pieces are checked below.
            Play.Do("tap Anime", "tap Anime", "wait 0.1");
            Assert.True(Play.Printed("sound: Anime [Anime]"));
            // Each burst launches its pieces within its speed, drawn over the earlier burst.
            var bursts = Engine.Objects.Where(g => g.name == "Burst(Clone)").ToList();
            var pieces = bursts.SelectMany(b => b.GetComponentsInChildren<Rigidbody>()).ToList();
            Assert.Equal(6, pieces.Count);
            Assert.All(pieces, p => Assert.InRange(p.velocity.magnitude, 2f, 5.0001f));
            Assert.Contains(pieces, p => System.Math.Abs(p.velocity.magnitude - 5) < 1e-4);
            Assert.Equal(1000, bursts[1].GetComponentInChildren<Renderer>().sortingOrder - bursts[0].GetComponentInChildren<Renderer>().sortingOrder);
            // Tapping AnimeB1 pops it: the pop sound plays, Spark1 starts, Sparks moves to x 7.5
            // and AnimeB1 is destroyed.
            Play.Do("tap AnimeB1");
            Assert.True(Play.Printed("sound: pop"));
            Assert.True(Play.Find("Spark1").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(7.5f, Play.Find("Sparks").transform.position.x);
            Assert.Null(Play.Find("AnimeB1"));
            Play.Wait(1.2f);
            Assert.Null(Play.Find("Burst(Clone)"));
        }

        [Fact]
        public void LoadParamsAddToTheOpenCountOnce()
        {
            Play.Start("kids");
            // The 2 is added on the first paru load only. Two loads therefore give 4, not the 6
            // that a second addition would make.
            Carte.f_SetLoadParams(2);
            Engine.LoadScene("paru");
            Engine.LoadScene("paru");
            Assert.Equal(4, PlayerPrefs.GetInt("CarteLevelsOpen"));
        }

        [Fact]
        public void ACardTappedTwiceWhileTurningTurnsOnceAndItsPairStillOpens()
        {
            Open();
            var a = Cards()[0];
            var b = Cards().First(c => c != a && c.Indecator == a.Indecator);
            // The second click on a lands while it is turning and is ignored, so a stays open and
            // b completes the pair.
            Click(a); Click(a);
            Play.Wait(0.6f);
            Click(b);
            Play.Wait(0.8f);
            Assert.Equal(2, Cards().Length);
        }
    }
}
