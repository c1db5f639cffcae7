// Stand-in for the MasterAudio plug-in (the audio device): keeps the mute, playlist and pitch, and prints what would sound.
using System;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		static bool muted;

		public static void PlaySound(string sound) { Console.WriteLine("MasterAudio: " + (muted ? "(muted) " : "") + "play " + sound); }

		public static void StartPlaylist(string playlist) { Console.WriteLine("MasterAudio: " + (muted ? "(muted) " : "") + "playlist " + playlist); }

		public static void SetPitch(float pitch) { Console.WriteLine("MasterAudio: pitch " + pitch); }

		public static void MuteEverything()
		{
			muted = true;
			Console.WriteLine("MasterAudio: mute everything");
		}

		public static void UnmuteEverything()
		{
			muted = false;
			Console.WriteLine("MasterAudio: unmute everything");
		}
	}
}
