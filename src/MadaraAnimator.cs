using System.Collections.Generic;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
	// The clips, layers and parameters the body's state machine drives, in one place.
	public static class MadaraAnimator
	{
		// Declared before clipLengths: its initializer looks up SwingStates' entries by name.
		public static readonly string[] SwingStates = { "Swing1", "Swing2", "Swing3", "Finisher" };
		public static readonly string[] AirSwingStates = { "AirSwing1", "AirSwing2" };

		public const string FullBody = "FullBody, Override";
		public const string Rate = "Roll.playbackRate";
		public const string Gesture = "Gesture, Override";
		public const string GestureRate = "ThrowBomb.playbackRate";
		public const string Susanoo = "Susanoo";

		// Authored clip lengths, so exit durations can be computed instead of guessed.
		static readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>
		{
			{ SwingStates[0], 14f / 30f },
			{ SwingStates[1], 0.4f },
			{ SwingStates[2], 18f / 30f },
			{ SwingStates[3], 18f / 30f },
			{ AirSwingStates[0], 0.4f },
			{ AirSwingStates[1], 0.4f },
			{ "FireSeal", 16f / 30f },
			{ "GaeshiRaise", 11f / 30f },
			{ "GaeshiSwing", 16f / 30f },
			{ "MeteorSeal", 9f / 30f },
		};

		/// <summary>
		/// Most lengths are frame counts at 30 fps. Example: 14/30 ≈ 0.467 s.
		/// </summary>
		public static float ClipLength(string clip)
		{
			// Any clip missing from the table, including a misspelt name, gets 1 second without
			// warning.
			return clipLengths.TryGetValue(clip, out var seconds) ? seconds : 1f;
		}
	}
}
