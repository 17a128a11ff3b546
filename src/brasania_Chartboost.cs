/*
 * Wraps the Chartboost SDK in one scene component that other scripts reach through Instance. Awake
 * publishes the instance and sets SDK options, and Start asks the SDK to cache four ad kinds at
 * the default location. OnEnable and OnDisable attach and detach handlers for the SDK's static
 * events. While running on a mobile device, Update polls ad availability on a frame interval. The
 * show methods ask the SDK to display an ad, and the SDK then calls back into the handlers here,
 * which log, gate display through the show flags, and grant credits when a rewarded video
 * completes.
 */
using UnityEngine;
using ChartboostSDK;

public class brasania_Chartboost : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it stays null until an instance has woken, and the last instance to wake
	/// replaces any earlier one.
	/// </summary>
	private static brasania_Chartboost m_instance;
	
	/// <summary>
	/// Gets the instance of Chartboost class
	/// </summary>
	/// <value>The Chartboost instance</value>
	public static brasania_Chartboost Instance
	{
		get
		{
			return m_instance;
		}	
	}
	// Preset the status variables to maintain status across pause and resume calls
	// Hack as these status functions are not available in iOS or android
	private bool hasInterstitial, hasMoreApps;
	
	// Toggle this to prevent an Interstitial being shown before this bool is toggled.
	private bool showInterstitial = true;
	
	// Toggle this to prevent MoreApps from being shown before this bool is toggled.
	private bool showMoreApps = true;
	
	// Toggle this to prevent Rewarded Video from being shown before this bool is toggled.
	private bool showRewardedVideo = true;

	/// <summary>
	/// Refreshed by Update only on mobile platforms; elsewhere it keeps whatever value it was
	/// given.
	/// </summary>
	public bool hasRewardedVideo;

	private bool hasInPlay;
	
	//Avoid slowing down the device
	private int frameCount;
	
	/// <summary>
	/// Unity runs Awake before any Start in the scene, so other components can already use Instance
	/// in their own Start.
	/// </summary>
	void	Awake (){
		
		Debug.Log ("CB -> Awake");
		m_instance = this;
		Chartboost.setShouldPauseClickForConfirmation(false); //apple
		Chartboost.setAutoCacheAds(true);
	}
	
	void HandleOnChangeGameState (GameState _state	)
	{
		
	}
	
	/// <summary>
	/// Requests one cached ad of each kind at the default location; every show call in this class
	/// uses that same location, so they draw on these caches.
	/// </summary>
	void	Start () {
		Debug.Log ("CB -> Start");
		// Ensure we have cached a new Interstitial for the first level.
		Chartboost.cacheInterstitial (CBLocation.Default);
	
		// Ensure we have cached a new In-Play ad, to more quickly show one in future.
		Chartboost.cacheInPlay (CBLocation.Default);
		
		// Ensure we have cached a new MoreApps view.
		Chartboost.cacheMoreApps(CBLocation.Default);
		
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}
	
	
	/// <summary>
	/// Pairing this with Mute in OnDisable keeps each handler attached once while the component is
	/// enabled; subscribing anywhere else as well would make each SDK event run its handler twice.
	/// </summary>
	void	OnEnable () {
		Debug.Log ("CB -> OnEnable");
		Listen ();
	}
	
	/// <summary>
	/// Detaching here stops the static SDK events from calling into a disabled or destroyed
	/// component.
	/// </summary>
	void		OnDisable () {
		Debug.Log ("CB -> OnDisable");
		Mute ();
	}

	void Update ()
	{
		// Skips polling in the editor and on desktop builds, so the availability fields keep their
		// previous values there.
		if(!Application.isMobilePlatform) return;
		frameCount++;
		// The counter must pass 30 before it is reset to 0, so the four queries run once every 31
		// frames, about every half second at 60 frames per second.
		if(frameCount>30){
			hasInterstitial = Chartboost.hasInterstitial(CBLocation.Default);
			hasMoreApps = Chartboost.hasMoreApps ( CBLocation.Default );
			hasRewardedVideo = Chartboost.hasRewardedVideo ( CBLocation.Default );
			hasInPlay = Chartboost.hasInPlay(CBLocation.Default);
			frameCount = 0;
		}
	
	}
	

	public	void		MoreApps () {
		Chartboost.showMoreApps (CBLocation.Default);
	}
	
	/// <summary>
	/// In the editor the SDK is not called: the completion handler runs directly with a reward of
	/// 25, so credits are granted without any ad. On a device, the credits are granted later, when
	/// the SDK raises didCompleteRewardedVideo.
	/// </summary>
	public void	ShowRewardedVideo (){
		
		// Queries the SDK directly for the log rather than reading the hasRewardedVideo field that
		// Update polls.
		Debug.Log("CB HAS REWARD " + Chartboost.hasRewardedVideo(CBLocation.Default));
		if(Application.isEditor){
			didCompleteRewardedVideo(CBLocation.Default, 25);
		}else{
			Chartboost.showRewardedVideo(CBLocation.Default);
		}
	}
	
	/// <summary>
	/// Called by the game logic after a failed run; whether an ad appears depends on a cached
	/// interstitial and on shouldDisplayInterstitial returning true.
	/// </summary>
	public void ShowInterstitial(){
		Chartboost.showInterstitial(CBLocation.Default);
	}
	
	/// <summary>
	/// All handler logging goes through this one method, so changing it changes or silences every
	/// handler's output.
	/// </summary>
	private	 void	AddLog ( string text) {
		Debug.Log (text);
	}
	
	/// <summary>
	/// Each handler added here has a matching removal in Mute; a handler added without one would
	/// keep firing after the component is disabled.
	/// </summary>
	void	Listen () {
		
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;
	}

	/// <summary>
	/// Must stay in step with Listen, removing the same 27 handlers.
	/// </summary>
	void	Mute () {
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}
	
	// Handle error in case interstitial fails to load
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		AddLog (string.Format ("didFailToLoadInterstitial: {0} at location {1}", error, location));
	}
	
	void 	didDismissInterstitial (CBLocation location) {
		AddLog ("didDismissInterstitial: " + location);
	}
	
	void 	didCloseInterstitial (CBLocation location) {
		AddLog ("didCloseInterstitial: " + location);
	}
	
	void 	didClickInterstitial (CBLocation location) {
		AddLog ("didClickInterstitial: " + location);
	}
	
	void 	didCacheInterstitial (CBLocation location) {
		AddLog ("didCacheInterstitial: " + location);
	}
	
	bool 	shouldDisplayInterstitial (CBLocation location) {
		// Returning false here vetoes the display; no code in this class assigns showInterstitial
		// after its initializer, so this returns true.
		return showInterstitial;
	}
	
	void 	didDisplayInterstitial (CBLocation location) {
		AddLog ("didDisplayInterstitial: " + location);
	}
	
	// Handle error in case MoreApps fails to load
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error) {
		AddLog (string.Format ("didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}
	
	void 	didDismissMoreApps (CBLocation location) {
		AddLog (string.Format ("didDismissMoreApps at location: {0}", location));
	}
	
	void 	didCloseMoreApps (CBLocation location) {
		AddLog (string.Format ("didCloseMoreApps at location: {0}", location));
	}
	
	void 	didClickMoreApps (CBLocation location) {
		AddLog (string.Format ("didClickMoreApps at location: {0}", location));
	}
	
	void 	didCacheMoreApps (CBLocation location) {		
		AddLog (string.Format ("didCacheMoreApps at location: {0}", location));
	}
	
	bool 	shouldDisplayMoreApps (CBLocation location) {		
		AddLog (string.Format ("shouldDisplayMoreApps at location: {0}: {1}", location, showMoreApps));
		// Same gate as for interstitials, but it also logs the flag each time the SDK asks.
		return showMoreApps;
	}
	
	void 	didDisplayMoreApps (CBLocation location) {
		AddLog ("didDisplayMoreApps: " + location);
	}
	
	void 	didFailToRecordClick (CBLocation location, CBClickError error) {
		AddLog (string.Format ("didFailToRecordClick: {0} at location: {1}", error, location));
	}
	
	
	
	/*
	 * Rewarded Video delegate functions.
	 */
	
	void 	didFailToLoadRewardedVideo (CBLocation location, CBImpressionError error) {
		
		AddLog (string.Format ("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	void 	didDismissRewardedVideo (CBLocation location) {
		AddLog ("didDismissRewardedVideo: " + location);
	}
	
	void 	didCloseRewardedVideo (CBLocation location) {
		AddLog ("CB -> didCloseRewardedVideo: " + location);
	}
	
	void 	didClickRewardedVideo (CBLocation location) {
		AddLog ("CB -> didClickRewardedVideo: " + location);
	}
	
	void 	didCacheRewardedVideo (CBLocation location) {
		AddLog ("CB -> didCacheRewardedVideo: " + location);
	}
	
	bool 	shouldDisplayRewardedVideo (CBLocation location) {
		AddLog ("CB -> shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
		return showRewardedVideo;
	}
	
	void 	didCompleteRewardedVideo (CBLocation location, int reward) {
		AddLog (string.Format ("CB -> didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
		// Adds a fixed 50 credits whatever the reward argument is, so the editor path with reward
		// 25 still adds 50. The game logic's Update notices the changed credit total and redraws
		// the credit text.
		GM.PP.CREDITS+=50;
	}
	
	void 	didDisplayRewardedVideo (CBLocation location) {
		AddLog ("didDisplayRewardedVideo: " + location);
	}
	
	
	
	/*
	 * InPlay delegate functions.
	 */
	void 	didCacheInPlay (CBLocation location) {
		AddLog ("didCacheInPlay called: " + location);
	}
	
	void 	didFailToLoadInPlay (CBLocation location, CBImpressionError error) {
		AddLog (string.Format ("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	
	/// <summary>
	/// Raised only when the SDK pauses clicks for confirmation, which Awake turns off.
	/// </summary>
	void 	didPauseClickForConfirmation () {
		AddLog ("didPauseClickForConfirmation called");
	}
	
	void 	willDisplayVideo (CBLocation location) {
		AddLog ("willDisplayVideo: " + location);
	}
}
