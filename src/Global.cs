public static class Global {
	
	public static RaceData raceData;
	
	static bool
		initDone,
		lateInitDone;
	
	public static void Init() {
		if(initDone)
			return;
		initDone = true;
		NameManager.Init();
	}
	
	/// <summary>
	/// Runs once, and only after the loader scene ran (the ad manager lives from there).
	/// </summary>
	public static void LateInit() {
		if(lateInitDone || !Loader.loaderDone)
			return;
		lateInitDone = true;
		AdManager.AuthenticateAgainGPS();
	}
}
