/// <summary>
/// The clip that DragScript last loaded into the balloon's audio source.
/// </summary>
public enum BalloonAudioStatus {
	NONE,
	INFLATE,
	DEFLATE,
	POWERUP
}
