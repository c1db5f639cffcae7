using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Plays the game's sounds and playlists through MasterAudio. The single instance is set in
/// Awake, so it must wake before the scripts that use it in their own Awake.
/// </summary>
public class musicManager : MonoBehaviour {

	public static musicManager instance;
	private bool isSlowMo;

	void Awake() {
		instance = this;
	}

	public void playButtonSound() {
		MasterAudio.PlaySound("ButtonClick");
	}

	public void OnlyPlayButtonSound() {
		MasterAudio.PlaySound("PlayButton");
	}

	public void playCorrectMoveSound() {
		MasterAudio.PlaySound("CorrectMove");
	}

	public void playWrongMoveSound() {
		MasterAudio.PlaySound("WrongMove");
	}

	public void playSlowmoInSound() {
		MasterAudio.PlaySound("SlowmoIn");
	}

	public void playDiamondEarnedSound() {
		MasterAudio.PlaySound("DiamondEarned");
	}

	public void playHighScoreSound() {
		MasterAudio.PlaySound("HighScore");
	}

	public void mute() {
		MasterAudio.MuteEverything();
	}

	public void unmute() {
		MasterAudio.UnmuteEverything();
	}

	public void slowMo() {
		// Called every frame of a wrong move, so the pitch drops only on the first call.
		if (!isSlowMo) {
			isSlowMo = true;
			MasterAudio.SetPitch(0.5f);
		}
	}

	public void stopSlowMo() {
		if (isSlowMo) {
			isSlowMo = false;
			MasterAudio.SetPitch(1f);
		}
	}

	// Each round ends here, so slow motion ends with it.
	public void restartTrackSequence() {
		stopSlowMo();
		if (SerializableGame._CURRENTGAME.metrics.IsGoTMode) {
			MasterAudio.StartPlaylist("ThronesPlaylist");
		} else {
			MasterAudio.StartPlaylist("WorldsPlaylist");
		}
	}
}
