namespace Adman
{
/// <summary>
/// Represents the current running state of the Adman ad object.
/// </summary>

public enum AdmanState
{

/// <summary>
/// Members take implicit values from 0 to 17 in listed order. Inserting or reordering members
/// changes the integer value of every later one wherever these are stored or passed as ints.
/// </summary>
Initial	,FetchingInfo	,FirstQuartile	,Midpoint	,SecondQuartile
,ThirdQuartile	,ReadyForPlayback	,MissingAd	,PlaybackAction
,Playing	,Rewind	,Paused	,Impression	,PlaybackStarted
,PlaybackResumed	,PlaybackStopped	,PlaybackCompleted	,Error}

/// <summary>
/// The TagName in the VAST format optionally sent by the ad server.
/// </summary>
public enum TagName
{
/// <summary>
/// Values are numbered by position from 0 (CompanionAds) to 7 (Extensions). The names follow VAST
/// element names.
/// </summary>
CompanionAds	,Duration	,Impression	,Creative	,TrackingEvents
,StaticResource	,MediaFiles	,Extensions}

///	<summary>
/// A callback that is fired as data is successfully received from Adman.
/// </summary>
/// <param name="data">The AdmanData object.</param>

public delegate void			OnSuccessDelegate(AdmanData data);
///	<summary>
/// A callback that is fired when an error occurs while setting Adman.
/// </summary>
/// <param name="msg">The error message.</param>

public delegate void			OnErrorDelegate(string msg);
///	<summary>
/// The interface to states listener.
///	</summary>

public delegate void			StateChangedDelegate(AdmanState state);
///	<summary>
/// The interface to empty callbacks.
///	</summary>

public delegate void			BannerEmptyDelegate();
///	<summary>
/// The interface to string callbacks.
///	</summary>

public delegate void			BannerStringDelegate(string val);

///	<summary>
/// The interface to progress events callbacks.
///	</summary>

public delegate void			ChangeProgressDelegate(float position, float length);

/// <summary>
/// An interface for an AdmanSource. Provides necessary functions.
/// </summary>

public interface			IAdmanSource
{
	/// <summary>
	/// Requests the data from Adman.
	/// </summary>
	/// <param name="id">The id of the Adman publisher</param>
	/// <param name="userId">An unique id assigned to the user</param>
	/// <param name="preview">Should the request be considered a preview?
	/// 					  Preview requests are not counted towards the statistics.</param>
	void Request(AdmanId id, UserId userId, string preview);

	/// <summary>
	/// Occurs when the data is fetched successfully.
	/// </summary>
	event OnSuccessDelegate OnSuccess;

	/// <summary>
	/// Occurs when an error occurs.
	/// </summary>
	event OnErrorDelegate OnFail;
}

}
