// Stand-in for the PlayFab SDK's PlayStream base type and enums, which the game's own copy of the
// PlayStream event classes (src/PlayFab/PlayStreamModels/PlayStreamEvents.cs) builds on.
namespace PlayFab.PlayStreamModels
{
	public class PlayStreamEventBase
	{
	}

	public enum AlertLevel { Warn, Alert, Critical, Custom }
	public enum AlertStates { Triggered, Recovered, ManuallyClosed }
	public enum ContinentCode { AF, AN, AS, EU, NA, OC, SA }
	public enum CountryCode { AU, BR, CA, DE, FR, GB, ID, IN, JP, MY, SG, US }
	public enum LoginIdentityProvider { Unknown, PlayFab, Custom, GameCenter, GooglePlay, Steam, XBoxLive, PSN, Kongregate, Facebook, IOSDevice, AndroidDevice, Twitch, WindowsHello }
	public enum MetricUnit { Value, Count, Percent, Milliseconds }
	public enum NewsStatus { None, Unpublished, Published, Archived }
	public enum PushNotificationPlatform { ApplePushNotificationService, GoogleCloudMessaging }
	public enum Region { USCentral, USEast, EUWest, Singapore, Japan, Brazil, Australia }
	public enum StatisticResetIntervalOption { Never, Hour, Day, Week, Month }
	public enum TaskInstanceStatus { Succeeded, Starting, InProgress, Failed, Aborted, Pending }
}
