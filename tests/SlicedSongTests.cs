// J19: the sliced song in the example's SlicedSong scene, driven by SlicedSongTester's keys.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class SlicedSongTests : GameTest
    {
        /// <summary>Presses the key, then runs frames for that long, noting each clip the song starts.</summary>
        void Listen(string key, float seconds, List<string> heard) {
            AudioSource source = Find<SlicedSong>().audio;
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.Frame); i++) {
                bool was = source.isPlaying;
                AudioClip clip = source.clip;
                float time = source.time;
                Run(i == 0 ? "key " + key : "wait 0.0334");
                if (source.isPlaying && (!was || source.clip != clip || source.time < time)) heard.Add(source.clip.name);
            }
        }

        [Fact]
        public void J19_SlicedSong() {
            Start("SlicedSong");
            var heard = new List<string>();
            Listen("Space", 3.2f, heard);
            Assert.Equal(new[] { "Intro", "Verse", "Chorus", "Bridge", "Verse", "Chorus" }, heard);
            Assert.DoesNotContain("All done!", Log);
            Listen("DownArrow", 3f, heard);
            // The outro waits for the section that was playing, then the song ends once.
            Assert.Equal(new[] { "Intro", "Verse", "Chorus", "Bridge", "Verse", "Chorus", "Outro" }, heard);
            Assert.False(Find<SlicedSong>().audio.isPlaying);
            Assert.Single(Regex.Matches(Log, "All done!"));
            // Space again while the intro plays starts it over: one chain, so the song ends once.
            heard.Clear();
            ClearLog();
            Listen("Space", 0.5f, heard);
            Listen("Space", 2.2f, heard);
            Listen("DownArrow", 3f, heard);
            Assert.Equal(new[] { "Intro", "Intro", "Verse", "Chorus", "Bridge", "Outro" }, heard);
            Assert.Single(Regex.Matches(Log, "All done!"));
        }
    }
}
