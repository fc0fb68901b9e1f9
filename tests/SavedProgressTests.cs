// J17–J18: saved progress across launches, its fallbacks and rules, and the analytics events.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class SavedProgressTests : GameTest
    {
        /// <summary>Skips the story and lets the invitation open and play its reveal.</summary>
        void OpenInvitation() { Run("wait 1", "tap Skip Intro Button", "wait 6"); }

        /// <summary>
        /// Each outfit's Report is joined with ";", for example "1, 0, 2, 1;2, 1, 0, 3".
        /// </summary>
        static string Outfits(OutfitConfiguration[] outfits) { return string.Join(";", outfits.Select(o => o.Report())); }

        [Fact]
        public void J17_SavedProgress() {
            Start("Intro");
            OpenInvitation();
            // On the first launch, section 0 is the one left to reveal.
            Assert.Contains("Section 0 needs to be revealed", Log);
            Run("tap Invitation TextBox/Close Button", "wait 8");
            // What the boutique saves: the first playthrough, the cached outfit, two saved outfits; and the carriage shop's carriage.
            GameData.CompletePlaythrough(0);
            // SelectOutfit sets dressConfig, which the next call saves as the second stored
            // outfit.
            GameData.SelectOutfit(new OutfitConfiguration(2, 1, 0, 3));
            GameData.SaveOutfit(new OutfitConfiguration(1, 0, 2, 1));
            GameData.SaveOutfit(GameData.dressConfig);
            GameData.carriageConfig = new CarriageConfiguration(2, 0, 1);
            GameData.SaveCarriage();

            ClearLog();
            Restart("Intro");
            // Completing playthrough 0 has unlocked section 1, and this survives the restart.
            Assert.Equal(new[] { true, true, false }, GameData.availableSections);
            Assert.Equal(new[] { true, false, false }, GameData.reveals);
            Assert.Equal(new[] { true, false, false }, GameData.playthroughs);
            Assert.Equal("2, 1, 0, 3", GameData.dressConfig.Report());
            Assert.Equal(new[] { 2, 0, 1 }, GameData.carriageConfig.ToArray());
            // Saved outfits load in the order they were saved.
            Assert.Equal("1, 0, 2, 1;2, 1, 0, 3", Outfits(GameData.LoadDressConfigurations()));
            // Only the carriage's reveal is left to play.
            OpenInvitation();
            Assert.Contains("Section 1 needs to be revealed", Log);
            Assert.DoesNotContain("Section 0 needs to be revealed", Log);
            Assert.Equal("True", PlayerPrefs.GetString("Carriage_Reveal_Seen", ""));
        }

        [Fact]
        public void J18_Analytics() {
            Start("Intro");
            OpenInvitation();
            Run("tap Invitation TextBox/Close Button", "wait 8", "tap Dress Up Button");
            // Only the analytics lines are kept, trimmed and in log order.
            string[] lines = Log.Split('\n').Where(l => l.StartsWith("[Flurry]")).Select(l => l.Trim()).ToArray();
            // Exactly these three events, in this order, come from opening the invitation and
            // tapping dress up.
            Assert.Equal(new[] { "[Flurry] session started: YOUR_FLURRY_ANDROID_API_KEY", "[Flurry] event: Scene Unlocked: Dressup",
                "[Flurry] event: Launch dress up" }, lines);
        }

        [Fact]
        public void MissingAndMalformedValuesFallBack() {
            Directory.CreateDirectory(dataPath);
            // Each line is type, key and value separated by tabs; the file is written before Init
            // reads it.
            File.WriteAllLines(Path.Combine(dataPath, "PlayerPrefs.txt"), new[] {
                "string\tSection_2_Unlocked\tyes", "string\tDressUp_Reveal_Seen\tTrue", "string\tDressUp_First_Playthrough\t1",
                "string\tUnlockable_Outfit_3\tno", "int\tOutfit_Dress_Config\tabc", "string\tCarriage_Wheels_Config\t2", "int\tCarriage_Body_Config\t1",
                "string\tOutfit_Configurations\t1,2,3;4,5,6,7,8;x,1,2,3;3,3,3,3;" });
            GameData.Init();
            // Only the text "True" counts as set, so "yes" and "1" read as false.
            Assert.Equal(new[] { false, false, false }, GameData.availableSections);
            Assert.Equal(new[] { true, false, false }, GameData.reveals);
            Assert.Equal(new[] { false, false, false }, GameData.playthroughs);
            // Of the two carriage entries, only the one stored as an int is read; the string-typed
            // one falls back to -1.
            Assert.Equal(new[] { -1, 1, -1 }, GameData.carriageConfig.ToArray());
            // An int entry that does not parse leaves every dress field at -1.
            Assert.Equal(new[] { -1, -1, -1, -1 }, GameData.dressConfig.ToArray());
            // Since 1 Nov 2012 every outfit is available, and saved so.
            Assert.All(GameData.availableOutfits, Assert.True);
            Assert.Equal("True", PlayerPrefs.GetString("Unlockable_Outfit_3", ""));
            // Fewer than four fields: dropped; more: kept as -1s; an unparsable field reads 0.
            Assert.Equal("-1, -1, -1, -1;0, 1, 2, 3;3, 3, 3, 3", Outfits(GameData.LoadDressConfigurations()));
            // Writing the list back skips empty and null outfits.
            GameData.SaveOutfitConfigurations(GameData.LoadDressConfigurations().Concat(new OutfitConfiguration[] { null }).ToArray());
            // The all -1 outfit counts as empty and the null is skipped, which leaves two entries,
            // each followed by ";".
            Assert.Equal("0,1,2,3;3,3,3,3;", PlayerPrefs.GetString("Outfit_Configurations", ""));
        }

        [Fact]
        public void UnlockContentByNameAndId() {
            int unlocked = -1;
            GameData.OnContentUnlock += id => unlocked = id;
            GameData.UnlockContent("PinkCinderella");
            // The name resolves to id 2, which the unlock event reports.
            Assert.Equal(2, unlocked);
            GameData.UnlockContent(4);
            Assert.Equal(new[] { true, true, true, false, true, true }, GameData.availableOutfits);
            // Saved keys are numbered one above the array index: index 5 is stored as
            // Unlockable_Outfit_6, and index 3 as Unlockable_Outfit_4.
            Assert.Equal("True", PlayerPrefs.GetString("Unlockable_Outfit_6", ""));
            Assert.Equal("False", PlayerPrefs.GetString("Unlockable_Outfit_4", ""));
            Assert.Contains("[Flurry] event: Content Unlocked: PinkCinderella", Log);
            // The unlock by id is also logged under its outfit name.
            Assert.Contains("[Flurry] event: Content Unlocked: Rapunzel", Log);
            // An unknown name is -1, which names no outfit.
            Assert.Throws<IndexOutOfRangeException>(() => GameData.UnlockContent("Nobody"));
            // The unknown name is logged before the lookup with -1 throws.
            Assert.Contains("Name Nobody doesn't exist!", Log);
        }

        [Fact]
        public void DatesAndPlaythroughs() {
            // Month and day are clamped into range; the year is not.
            Assert.True(GameData.IsPastDate(13, 50, 2012));
            // Zero month and day are raised to the first valid values.
            Assert.True(GameData.IsPastDate(0, 0, 2012));
            Assert.False(GameData.IsPastDate(2, 30, 9999));
            // Year 0 is outside the range DateTime accepts, so it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => GameData.IsPastDate(1, 1, 0));
            GameData.availableOutfits = new bool[6];
            GameData.DateUnlock();
            // DateUnlock makes every outfit available and saves each one.
            Assert.All(GameData.availableOutfits, Assert.True);
            Assert.Equal("True", PlayerPrefs.GetString("Unlockable_Outfit_1", ""));

            GameData.CompletePlaythrough(1);
            // Completing the second playthrough alone unlocks no section.
            Assert.Equal(new[] { false, false, false }, GameData.availableSections);
            GameData.CompletePlaythrough(0);
            Assert.Equal(new[] { false, true, false }, GameData.availableSections);
            // Completing playthrough 0 unlocks section index 1, which is saved under the key
            // numbered 2.
            Assert.Equal("True", PlayerPrefs.GetString("Section_2_Unlocked", ""));
            Assert.Equal("True", PlayerPrefs.GetString("DressUp_First_Playthrough", ""));
            Assert.Equal("True", PlayerPrefs.GetString("Carriage_First_Playthrough", ""));
        }
    }
}
