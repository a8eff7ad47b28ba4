/*
 * Start-up tests for the kids program and the shared boot. Most run through Play. The device
 * language and exit tests run Host.Program.Main the way a shell would, setting LANG, GAME_PREFS
 * and the commands on stdin. They check that the managers persist, the start screen's rate, shop,
 * sound and purchase buttons, the reminder scheduling, how many levels later runs open, and how
 * the main menu strip handles taps and swipes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootLoadsSceneOneOfEachProgramAndKeepsItsManagers()
        {
            Play.Start("kids");
            Assert.Equal("start", Play.Scene);
            // The sound and rate managers exist once the start scene is up.
            Assert.NotNull(SoundController.Instance);
            Assert.NotNull(RateMePlugin.RateMeModule.Instance);
            Play.Start("puzzles");
            Assert.Equal("Main-", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StartScreenButtons()
        {
            Play.Start("kids");
            Play.Wait(2);
            // After two seconds the Play button has grown to within 0.02 of scale 1.
            Assert.True(Vector3.Distance(Vector3.one, Play.Find("Play").transform.localScale) < 0.02f);
            Play.Do("tap Rate", "tap Shop", "wait 1");
            // Rate opens a market link, and only its prefix is checked.
            Assert.True(Play.Printed("open: market://details?id="));
            // Shop slides the panel to y 0, Close returns it to 10, and SoundCheck mutes the
            // listener.
            Assert.Equal(0f, Play.Find("ShopPanel").transform.position.y, 2);
            Play.Do("tap Close", "wait 1", "tap SoundCheck");
            Assert.Equal(10f, Play.Find("ShopPanel").transform.position.y, 2);
            Assert.Equal(0f, AudioListener.volume);
            // Two taps without a purchase print "not paid", keep the button and leave admob at 0.
            Play.Do("tap NoAds", "tap NoAds");
            Assert.True(Play.Printed("not paid"));
            Assert.True(Play.Find("NoAds").activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("admob"));
            // Only a test's own purchase is paid: the ads go for good and the button with them.
            OnePF.OpenIAB.SimulatePurchaseForTest(BillingManager.SKU_ADMOB);
            // The simulated purchase sets admob to 1 and disables ads; the next NoAds tap hides
            // the button.
            Assert.Equal(1, PlayerPrefs.GetInt("admob"));
            Assert.True(Play.Printed("ad: ads disabled"));
            Play.Do("tap NoAds");
            Assert.False(Play.Find("NoAds").activeSelf);
            Play.Do("tap Play", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
        }

        /// <summary>The host program as the shell starts it, with LANG set and the lines typed; the prefs file it leaves.</summary>
        static string Shell(string program, string lang, params string[] lines)
        {
            // A new process gives fresh static state. The prefs go to a temp file named by
            // GAME_PREFS, and the typed lines feed stdin.
            Play.NewProcess();
            string prefs = Path.GetTempFileName(), oldLang = Environment.GetEnvironmentVariable("LANG");
            Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
            Environment.SetEnvironmentVariable("LANG", lang);
            Console.SetIn(new StringReader(string.Join("\n", lines)));
            // Main must return 0. The finally block restores the environment and English even if
            // this fails.
            try { Assert.Equal(0, Host.Program.Main(new[] { program })); }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_PREFS", null);
                Environment.SetEnvironmentVariable("LANG", oldLang);
                Application.systemLanguage = SystemLanguage.English;
            }
            // The prefs file is read for the caller and then deleted.
            string saved = File.ReadAllText(prefs);
            File.Delete(prefs);
            return saved;
        }

        [Fact]
        public void TheDeviceLanguageIsTheMachinesSetting()
        {
            Shell("kids", "ru_RU.UTF-8", "wait 1");
            // ru_RU gives TitleRus, and de_DE falls back to TitleEng.
            Assert.Equal("TitleRus", Play.Find("Inscription").GetComponent<SpriteRenderer>().sprite.name);
            Shell("kids", "de_DE.UTF-8", "wait 1");
            Assert.Equal("TitleEng", Play.Find("Inscription").GetComponent<SpriteRenderer>().sprite.name);
            // A language saved by an earlier run wins over the device's.
            Play.Start("kids", before: () => PlayerPrefs.SetString("PlayerLocalization", "RUS"));
            Assert.Equal("TitleRus", Play.Find("Inscription").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void ExitEndsTheProgramWithTheReminderScheduledAndSaved()
        {
            string prefs = Shell("kids", "en_US.UTF-8", "wait 1", "tap Exit", "tap Play", "wait 1");
            Assert.Equal("start", Play.Scene);
            // f_Exit schedules the reminder, and so does OnApplicationQuit, which the quit sends once.
            Assert.Equal(2, Engine.Output.Count(l => l.StartsWith("push: in ")));
            // The saved prefs hold the reminder time.
            Assert.Contains("TimeNextPush", prefs);
        }

        static void LaterRun(int alreadyOpen)
        {
            // This sets the private static enter field to false and marks the first start as done,
            // with a reminder time a day in the past.
            typeof(C_TimeController).GetField("enter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            PlayerPrefs.SetInt("FirstStart", 1);
            PlayerPrefs.SetInt("AlreadyOpen", alreadyOpen);
            PlayerPrefs.SetString("TimeNextPush", DateTime.Now.AddDays(-1).ToString());
        }

        [Fact]
        public void LaterRunOpensOneMoreLevelAtMostMaxOpeningTimes()
        {
            Play.Start("kids");
            // A first run leaves CleaningLevelsOpen at 6.
            Assert.Equal(6, PlayerPrefs.GetInt("CleaningLevelsOpen"));
            Play.Start("kids", before: () => { LaterRun(0); PlayerPrefs.SetInt("BubbleLevelsOpen", 1); });
            // A later run raises AlreadyOpen from 0 to 1, and from 5 it stays at 5.
            Assert.Equal(1, PlayerPrefs.GetInt("AlreadyOpen"));
            Play.Start("kids", before: () => LaterRun(5));
            Assert.Equal(5, PlayerPrefs.GetInt("AlreadyOpen"));
        }

        [Fact]
        public void MainMenuCentresOnTheFirstTapOpensOnTheSecondAndIgnoresASwipe()
        {
            Play.Start("kids");
            // The first tap on Paru only centres it, and a drag changes nothing. After a 1 s glide
            // a second tap opens paru.
            Play.Do("tap Play", "wait 0.2", "tap Paru", "wait 0.5");
            Assert.Equal("mainmenu", Play.Scene);
            Play.Do("drag 0 0 3 0", "wait 0.5");
            Assert.Equal("mainmenu", Play.Scene);
            Play.Do("tap Paru", "wait 1", "tap Paru", "wait 0.5");
            Assert.Equal("paru", Play.Scene);
        }

        [Fact]
        public void MainMenuExitAndEscapeLoadTheStartScreen()
        {
            Play.Start("kids");
            // Both the Exit button and Escape return from mainmenu to start.
            Play.Do("tap Play", "wait 0.2", "tap Exit", "wait 0.1");
            Assert.Equal("start", Play.Scene);
            Play.Do("tap Play", "wait 0.2", "key Escape", "wait 0.1");
            Assert.Equal("start", Play.Scene);
        }

        [Fact]
        public void MainMenuRefusesASecondTapWhileTheStripGlides()
        {
            Play.Start("kids");
            // The second tap falls inside the glide, so only one whoosh plays and the scene stays
            // mainmenu.
            Play.Do("tap Play", "wait 1", "tap Puzzle", "wait 0.1", "tap Puzzle", "wait 1");
            Assert.Equal(1, Engine.Output.Count(l => l.StartsWith("sound: whoosh")));
            Assert.Equal("mainmenu", Play.Scene);
        }
    }
}
