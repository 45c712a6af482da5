public class TrackInfo {
	
	public enum Track {
		Monza,
		Canyon
	}
	
	public Track track;
	public bool reverse;
	public bool withOpponents;
	/// <summary>
	/// 0 keeps the track's own lap count.
	/// </summary>
	public int lapOverride;
	
	public TrackInfo(Track track, bool reverse, bool withOpponents) {
		this.track = track;
		this.reverse = reverse;
		this.withOpponents = withOpponents;
	}
	
	/// <summary>
	/// Both directions of a track share its level.
	/// </summary>
	public string GetTrackLevelName() {
		return track.ToString();
	}
}
