using UnityEngine;

/// <summary>
/// Game-wide tuning values, plus the two values the scripts set at run time: the current
/// background size and the touch threshold in pixels.
/// </summary>
public static class CONSTANTS {

	//background element counts, one per world; each matches its world script's element arrays
	public const int _SIZEBG1 = 55;
	public const int _SIZEBG2 = 49;
	public const int _SIZEBG3 = 84;
	public const int _SIZEBG4 = 62;
	public const int _SIZEBG5 = 53;
	public const int _SIZEBG6 = 84;
	public const int _SIZEBG7 = 67;
	public const int _SIZEBG8 = 53;
	public const int _SIZEBG9 = 60;
	public const int _SIZEBG10 = 57;

	// Elements load from _BGPATH + world + "/bg" + world + "_" + index.
	public const string _BGPATH = "BGCanvasPrefabs/bg";
	public static int _CURRENTBGSIZE = _SIZEBG1;

	// A continue costs one more diamond each time; past this price only RETRY is offered.
	public const int _CAPVALUEFORRETRY = 3;
	public const int _INITIALDIAMONDS = 5;

	//per-frame steps of the blob scale-up, the element fade-in and the tutorial arrow pulse
	public const float _SCALEUPFACTOR = 0.05f;
	public const float _FADEINFACTOR = 0.02f;
	public const float _TUTORIALANIMFACTOR = 0.01f;

	// initBlob renames the blob to this, so it must stay the name the scripts look up.
	public const string _BLOBNAME = "BLOB";
	public static float _FLATTOUCHTHRESHOLD;
	public const float _PERCENTTOUCHTHRESHOLD = 0.05f;
	public static readonly Shader _SHADER = Shader.Find("Sprites/Default");

	//walls: distance from the centre, turn time after a move, speed factor and the slow spin
	public const float _RADIUS = 4f;
	public const float _GAMEROTATETIME = 0.5f;
	public const float _ROTATESPEED = 2f;
	public const float _SLOWROTATEDEGREES = 90f;
	public const float _SLOWROTATETIME = 10f;
}
