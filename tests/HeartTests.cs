/*
 * Checks the values Heart's beat returns for given times, and how send_message turns the steady
 * beat into a word beaten out, after which the steady beat comes back.
 */
using System.Linq;
using Xunit;

// The stand-in's scene, keys and time are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HeartTests {
	[Fact]
	public void SteadyBeatIsOnForAShortPartOfEachSecond() {
		var heart = new Heart();
		Assert.Equal(new[] { 1, 1, 0, 0, 1 }, new[] { 0.02f, 0.06f, 0.1f, 0.5f, 3.04f }.Select(heart.beat));
	}

	[Fact]
	public void WordIsBeatenOutThenTheSteadyBeatResumes() {
		var heart = new Heart();
		heart.send_message("et");
		// Sixty calls give the whole word "et": dot 10, gap 15, dash 20 and gap 15 values.
		var beats = string.Concat(Enumerable.Range(0, 60).Select(i => heart.beat(0)));
		var dot = "11111" + "00000";
		var dash = new string('1', 15) + "00000";
		var gap = new string('0', 15);
		Assert.Equal(dot + gap + dash + gap, beats);
		Assert.Equal(1, heart.beat(0));
		Assert.True(heart.normal);
		heart.send_message("e");
		Assert.Equal(1, heart.beat(0.5f));
	}
}
