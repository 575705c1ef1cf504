using System;
using System.Collections.Generic;
namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// This event is triggered when game server manager notifies PlayFab that a dedicated game server instance is required for an active game.
    /// </summary>
    public class GameLobbyStartedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Game server data passed to PlayFab when a matchmaking ticket is created with the Create Matchmaking Ticket API.
        /// </summary>
        public string GameServerData;
        /// <summary>
        /// Custom command line argument for the game build. The arguments come from the start game request. 
        /// </summary>
        public string CustomCommandLineData;
        /// <summary>
        /// Custom matchmaker endpoint used for this lobby.
        /// </summary>
        public string CustomMatchmakerEndpoint;
        /// <summary>
        /// Total number of player slots in this lobby.
        /// </summary>
        public Nullable<int> MaxPlayers;
        /// <summary>
        /// Unique identifier assigned to the title.
        /// </summary>
        public string TitleId;
        /// <summary>
        /// The mode of the game lobby, like "deathmatch" or "capturetheflag".
        /// </summary>
        public string GameMode;
        /// <summary>
        /// The lobby region, like "us-east" or "central-europe".
        /// </summary>
        public string Region;
        /// <summary>
        /// The build version of the running game server.
        /// </summary>
        public string ServerBuildVersion;
        /// <summary>
        /// Hostname or IP of the server running this lobby.
        /// </summary>
        public string ServerHost;
        /// <summary>
        /// A unique port number assigned to this lobby on the allocated server.
        /// </summary>
        public UInt32 ServerPort;
        /// <summary>
        /// A unique ID of the cluster node in which the server hosting this process is running.
        /// </summary>
        public string ServerHostInstanceId;
        /// <summary>
        /// Lobby metadata as a string-to-string dictionary.
        /// </summary>
        public Dictionary<string, string> Tags;
    }

    /// <summary>
    /// Marks the end of a game session.
    /// </summary>
    public class SessionEndedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Session end time in UTC format.
        /// </summary>
        public DateTime EndTime;
        /// <summary>
        /// PlayFab unique identifier of the player.
        /// </summary>
        public string UserId;
        /// <summary>
        /// In-game data size stored on disk at the end of the session, if any was written.Can be omitted of no data was written or if the session ended after a crash.
        /// </summary>
        public Nullable<double> KilobytesWritten;
        /// <summary>
        /// Time since last start.
        /// </summary>
        public double SessionLengthMs;
        /// <summary>
        /// True if the session ended after a crash.
        /// </summary>
        public bool Crashed;
        /// <summary>
        /// PlayFab unique identifier of the title.
        /// </summary>
        public string TitleId;
    }

    /// <summary>
    /// This event is triggered when the game client notifies PlayFab that a new game session has started.
    /// </summary>
    public class SessionStartedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Temporary URL for writing attachment file for associated session.
        /// </summary>
        public string TemporaryWriteUrl;
        /// <summary>
        /// PlayFab unique identifier of the title.
        /// </summary>
        public string TitleId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleAbortedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The task instance ID of the task aborted.
        /// </summary>
        public string TaskInstanceId;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a new CloudScript revision is added to the title.
    /// </summary>
    public class TitleAddedCloudScriptEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Version number of CloudScript.
        /// </summary>
        public int Version;
        /// <summary>
        /// Incremental revision number of the new script.
        /// </summary>
        public int Revision;
        /// <summary>
        /// If true, the revision is set as the current published revision.
        /// </summary>
        public bool Published;
        /// <summary>
        /// Collection of CloudScript files in this revision.
        /// </summary>
        public List<string> ScriptNames;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a custom build and its attributes are defined on the title
    /// </summary>
    public class TitleAddedGameBuildEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The GUID string identifier of the build.
        /// </summary>
        public string BuildId;
        /// <summary>
        /// A collection of regions that the build is available in.
        /// </summary>
        public List<Region> Regions;
        /// <summary>
        /// The number of free game slots available on a game server hosting this build before PlayFab will call StartGame to request a new server.
        /// </summary>
        public int MinFreeGameSlots;
        /// <summary>
        /// The maximum number of game instances hosted on a single game server hosting this build.
        /// </summary>
        public int MaxGamesPerHost;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleAPISettingsChangedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Previous settings values.This allows restore.
        /// </summary>
        public APISettings PreviousSettingsValues;
        /// <summary>
        /// Updated settings values.
        /// </summary>
        public APISettings SettingsValues;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a new catalog is uploaded to PlayFab
    /// </summary>
    public class TitleCatalogUpdatedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name describing the collection of items, e.g. "Fall 2015".
        /// </summary>
        public string CatalogVersion;
        /// <summary>
        /// True if this update was a catalog deletion operation.
        /// </summary>
        public bool Deleted;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when client API requests of the title are rate limited.
    /// </summary>
    public class TitleClientRateLimitedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Deep link to the PlayFab web GUI that displays the alert event and a graph to visualize the situation.
        /// </summary>
        public string GraphUrl;
        /// <summary>
        /// The unique identifier of the alert event.
        /// </summary>
        public string AlertEventId;
        /// <summary>
        /// The API that triggered the event.
        /// </summary>
        public string API;
        /// <summary>
        /// Name of the error the client is receiving.
        /// </summary>
        public string ErrorCode;
        /// <summary>
        /// The alert level represented as an enumeration.
        /// </summary>
        public Nullable<AlertLevel> Level;
        /// <summary>
        /// The alert state represented as an enumeration.
        /// </summary>
        public Nullable<AlertStates> AlertState;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleCompletedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The type of task.
        /// </summary>
        public string TaskType;
        /// <summary>
        /// The task instance ID of the completed task
        /// </summary>
        public string TaskInstanceId;
        /// <summary>
        /// Whether this task was aborted
        /// </summary>
        public bool IsAborted;
        /// <summary>
        /// Time the task was aborted, if aborted
        /// </summary>
        public Nullable<DateTime> AbortedAt;
        /// <summary>
        /// Result of the task.
        /// </summary>
        public Nullable<TaskInstanceStatus> Result;
        /// <summary>
        /// Result of the task in a JSON format
        /// </summary>
        public object Summary;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleCreatedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name and ID of the task
        /// </summary>
        public NameIdentifier ScheduledTask;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleDeletedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name and ID of the task
        /// </summary>
        public NameIdentifier ScheduledTask;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleExceededLimitEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The unique identifier of the limit
        /// </summary>
        public string LimitId;
        /// <summary>
        /// The limit name to be displayed
        /// </summary>
        public string LimitDisplayName;
        /// <summary>
        /// Unit in which the limit is being measured
        /// </summary>
        public Nullable<MetricUnit> Unit;
        /// <summary>
        /// The max value of the limit
        /// </summary>
        public double LimitValue;
        /// <summary>
        /// Current value of the limit
        /// </summary>
        public double Value;
        /// <summary>
        /// Details about what caused the limit to be reach.This could be top resource correlated with the limit.
        /// </summary>
        public Dictionary<string, object> Details;
    }

    /// <summary>
    /// Raised when the error rate of an API of the title is high.
    /// </summary>
    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Deep link to the PlayFab web GUI that displays the alert event and a graph to visualize the situation.
        /// </summary>
        public string GraphUrl;
        /// <summary>
        /// The unique identifier of the alert event.
        /// </summary>
        public string AlertEventId;
        /// <summary>
        /// The API that triggered the event.
        /// </summary>
        public string API;
        /// <summary>
        /// Name of the error the client is receiving.
        /// </summary>
        public string ErrorCode;
        /// <summary>
        /// The alert level represented as an enumeration.
        /// </summary>
        public Nullable<AlertLevel> Level;
        /// <summary>
        /// The alert state represented as an enumeration.
        /// </summary>
        public Nullable<AlertStates> AlertState;
    }

    /// <summary>
    /// Raised when a password reset was requested for a player's PlayFab account.
    /// </summary>
    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Unique identification of the player.
        /// </summary>
        public string PlayerId;
        /// <summary>
        /// Masked version of the recovery email address.Only the last character of the portion before the @ sign, the last character of the domain without the country TLD suffix, and the TLD of the email address are returned.
        /// </summary>
        public string PlayerRecoveryEmailAddress;
        /// <summary>
        /// Unique ID of the password reset instance. Used as path argument with /Admin/PasswordReset/Get.
        /// </summary>
        public string PasswordResetId;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a limit has been changed.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The unique identifier of the limit
        /// </summary>
        public string LimitId;
        /// <summary>
        /// The limit name to be displayed
        /// </summary>
        public string LimitDisplayName;
        /// <summary>
        /// Unit in which the limit is being measured
        /// </summary>
        public Nullable<MetricUnit> Unit;
        /// <summary>
        /// Unique identifier of the transaction requested
        /// </summary>
        public string TransactionId;
        /// <summary>
        /// Previous price of the level
        /// </summary>
        public Nullable<double> PreviousPriceUSD;
        /// <summary>
        /// The previous value of the limit
        /// </summary>
        public Nullable<double> PreviousValue;
        /// <summary>
        /// Level price
        /// </summary>
        public Nullable<double> PriceUSD;
        /// <summary>
        /// The value of the limit
        /// </summary>
        public Nullable<double> Value;
    }

    /// <summary>
    /// Raised when a custom build and/or its attributes are updated with a new version of the build or the attributes on the title has changed.
    /// </summary>
    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The GUID string identifier of the build.
        /// </summary>
        public string BuildId;
        /// <summary>
        /// A collection of regions that the build is available in.
        /// </summary>
        public List<Region> Regions;
        /// <summary>
        /// The number of free game slots available on a game server hosting this build before PlayFab will call StartGame to request a new server.
        /// </summary>
        public int MinFreeGameSlots;
        /// <summary>
        /// The maximum number of game instances hosted on a single game server hosting this build.
        /// </summary>
        public int MaxGamesPerHost;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Unique identifier of the news item.
        /// </summary>
        public string NewsId;
        /// <summary>
        /// Title of the news item.
        /// </summary>
        public string NewsTitle;
        /// <summary>
        /// The UTC timestamp when the news was created in PlayFab.
        /// </summary>
        public DateTime DateCreated;
        /// <summary>
        /// News status.
        /// </summary>
        public Nullable<NewsStatus> Status;
    }

    /// <summary>
    /// Raised when an administrator updates the access policy for CloudScript.API capabilities
    /// </summary>
    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The name of the policy that was modified.
        /// </summary>
        public string PolicyName;
        /// <summary>
        /// The new statements applied to this policy set.
        /// </summary>
        public string NewPolicy;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when ProfileViewConstraints are changed.
    /// </summary>
    public class TitleProfileViewConstraintsChangedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The profile type that delta is showing the change for, ProfileViewConstraints or LinkedProfileViewConstraints.
        /// </summary>
        public string ProfileType;
        /// <summary>
        /// Previous profile view constraints.
        /// </summary>
        public string PreviousProfileViewConstraints;
        /// <summary>
        /// New profile view constraints.
        /// </summary>
        public string ProfileViewConstraints;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a new CloudScript is published to be the live, production instance for game clients to run
    /// </summary>
    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The incremental revision of the CloudScript that is now live.
        /// </summary>
        public int Revision;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        /// <summary>
        /// The unique identifier of the limit
        /// </summary>
        public string LimitId;
        /// <summary>
        /// The limit name to be displayed
        /// </summary>
        public string LimitDisplayName;
        /// <summary>
        /// Unit in which the limit is being measured
        /// </summary>
        public Nullable<MetricUnit> Unit;
        /// <summary>
        /// Unique identifier of the transaction requested
        /// </summary>
        public string TransactionId;
        /// <summary>
        /// Previous level name of the limit
        /// </summary>
        public string PreviousLevelName;
        /// <summary>
        /// Previous price of the level
        /// </summary>
        public Nullable<double> PreviousPriceUSD;
        /// <summary>
        /// The previous value of the limit
        /// </summary>
        public Nullable<double> PreviousValue;
        /// <summary>
        /// Level name of the limit
        /// </summary>
        public string LevelName;
        /// <summary>
        /// Level price
        /// </summary>
        public Nullable<double> PriceUSD;
        /// <summary>
        /// The value of the limit
        /// </summary>
        public Nullable<double> Value;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a scheduled CloudScript has been executed
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name and ID of the scheduled task
        /// </summary>
        public NameId ScheduledTask;
        /// <summary>
        /// Name of the CloudScript function that the scheduled task ran.
        /// </summary>
        public string FunctionName;
        /// <summary>
        /// Outcome of that run. Its FunctionResult and Logs can be dropped when too large, and
        /// FunctionResultTooLarge and LogsTooLarge say when that happened.
        /// </summary>
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Unique PlayFab assigned ID for the developer secret key.
        /// </summary>
        public string SecretKeyId;
        /// <summary>
        /// Developer secret key name.
        /// </summary>
        public string SecretKeyName;
        /// <summary>
        /// True if the developer secret key is disable from used.
        /// </summary>
        public Nullable<bool> Disabled;
        /// <summary>
        /// Developer secret key expiry date.
        /// </summary>
        public Nullable<DateTime> ExpiryDate;
        /// <summary>
        /// True if the developer secret is deleted.
        /// </summary>
        public Nullable<bool> Deleted;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name and ID of the task
        /// </summary>
        public NameIdentifier ScheduledTask;
        /// <summary>
        /// The type of task.
        /// </summary>
        public string TaskType;
        /// <summary>
        /// Parameter for task execution
        /// </summary>
        public object Parameter;
        /// <summary>
        /// The task instance ID of the task started.
        /// </summary>
        public string TaskInstanceId;
        /// <summary>
        /// The ID of the user who started this task instance.
        /// </summary>
        public string ScheduledByUserId;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Raised when a stat's version have changed due to modification of the stat's attribute.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Internal name of the statistics.
        /// </summary>
        public string StatisticName;
        /// <summary>
        /// The new statistic version associated with the statistic's attribute change.
        /// </summary>
        public uint StatisticVersion;
        /// <summary>
        /// Statistic scheduled reset interval option.
        /// </summary>
        public Nullable<StatisticResetIntervalOption> ScheduledResetInterval;
        /// <summary>
        /// Next scheduled reset time in UTC format.
        /// </summary>
        public Nullable<DateTime> ScheduledResetTime;
    }

    /// <summary>
    /// Raised when a store is updated in a catalog
    /// </summary>
    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name describing the collection of items, e.g. "Fall 2015".
        /// </summary>
        public string CatalogVersion;
        /// <summary>
        /// Identification name for the store within the specified catalog, e.g. "Holiday 2015"
        /// </summary>
        public string StoreId;
        /// <summary>
        /// True if this update was a store deletion operation.
        /// </summary>
        public bool Deleted;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Contains the information pertaining to the event that allows in-game developers to do real-time reactive business logic into various scenarios.
    /// </summary>
    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Name and ID of the task
        /// </summary>
        public NameIdentifier ScheduledTask;
        /// <summary>
        /// True if rename was called when updating task
        /// </summary>
        public bool HasRenamed;
        /// <summary>
        /// Unique PlayFab assigned ID of a user on whose behalf the operation was made. An Entity Type field should also be specified for this parameter to have any affect.
        /// </summary>
        public string UserId;
        /// <summary>
        /// Unique identifier representing a specified DeveloperSecretKey value.
        /// </summary>
        public string DeveloperId;
    }

    /// <summary>
    /// Representation of an event's origin information.
    /// </summary>
    [Serializable]
    public class EventLocation
    {
        /// <summary>
        /// Designation of the continent code from which the event originated.
        /// </summary>
        public Nullable<ContinentCode> ContinentCode;
        /// <summary>
        /// Designation of the country from which the event originated.
        /// </summary>
        public Nullable<CountryCode> CountryCode;
        /// <summary>
        /// City from which the event originated.
        /// </summary>
        public string City;
        /// <summary>
        /// The GPS coordinate location of where the event originated.
        /// </summary>
        public Nullable<double> Latitude;
        /// <summary>
        /// The GPS coordinate location of where the event originated.
        /// </summary>
        public Nullable<double> Longitude;
    }

    /// <summary>
    /// Name and unique identifier for a player statistic that serves as a source for a leaderboard.
    /// </summary>
    [Serializable]
    public class StatisticLeaderboardSource
    {
        /// <summary>
        /// The unique, case-sensitive name for the statistic's setting
        /// </summary>
        public string StatisticName;
        /// <summary>
        /// The unique identifier of this statistc within the title.
        /// </summary>
        public UInt32 StatisticId;
    }

    /// <summary>
    /// Source of this leaderboard and the ways in which it can be represented.
    /// </summary>
    [Serializable]
    public class LeaderboardSource
    {
        /// <summary>
        /// If the leaderboard is based on a PlayFab player statistic, information about that statistic.
        /// </summary>
        public StatisticLeaderboardSource Statistic;
    }

    /// <summary>
    /// Instance data for an item granted to a user as part of a coupon.
    /// </summary>
    [Serializable]
    public class CouponGrantedInventoryItem
    {
        /// <summary>
        /// Unique identifier of this instance of an item in the player's inventory.
        /// </summary>
        public string InstanceId;
        /// <summary>
        /// Catalog identifier of this item.
        /// </summary>
        public string ItemId;
        /// <summary>
        /// Version of the item catalog used while granting this item.
        /// </summary>
        public string CatalogVersion;
    }

    /// <summary>
    /// A log line recorded by the CloudScript runtime during a Cloud script execution
    /// </summary>
    [Serializable]
    public class LogStatement
    {
        /// <summary>
        /// The log level severity of the message
        /// </summary>
        public string Level;
        /// <summary>
        /// The message being logged.
        /// </summary>
        public string Message;
        /// <summary>
        /// Optional object accompanying the message as context.
        /// </summary>
        public object Data;
    }

    /// <summary>
    /// Return object for the error thrown during a cloud script execution
    /// </summary>
    [Serializable]
    public class ScriptExecutionError
    {
        /// <summary>
        /// Error code, such as CloudScriptAPIRequestError, CloudScriptHTTPRequestError, JavascriptException, or one of the standard error codes
        /// </summary>
        public string Error;
        /// <summary>
        /// Details about the error
        /// </summary>
        public string Message;
        /// <summary>
        /// Point during the execution of the script at which the error occurred, if any
        /// </summary>
        public string StackTrace;
    }

    /// <summary>
    /// Object returned from a CloudScript invocation.
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
        /// <summary>
        /// Name of the function that was executed
        /// </summary>
        public string FunctionName;
        /// <summary>
        /// Revision of the CloudScript that was executed
        /// </summary>
        public int Revision;
        /// <summary>
        /// The object returned from the CloudScript, if any
        /// </summary>
        public object FunctionResult;
        /// <summary>
        /// Flag indicating if the FunctionResult was too large and was subsequently dropped from this event.
        /// </summary>
        public Nullable<bool> FunctionResultTooLarge;
        /// <summary>
        /// Logs generated by the executing script, if any and where accessible.
        /// </summary>
        public List<LogStatement> Logs;
        /// <summary>
        /// Flag indicating if the logs were too large and were subsequently dropped from this event.
        /// </summary>
        public Nullable<bool> LogsTooLarge;
        /// <summary>
        /// Time used to execute the script, in seconds.
        /// </summary>
        public double ExecutionTimeSeconds;
        /// <summary>
        /// Processor time used to execute the script, in seconds.
        /// </summary>
        public double ProcessorTimeSeconds;
        /// <summary>
        /// Sum of the estimated memory consumed by the cloud script heap(s) during the execution steps.
        /// </summary>
        public UInt32 MemoryConsumedBytes;
        /// <summary>
        /// Number of PlayFab API requests issued by the CloudScript function
        /// </summary>
        public int APIRequestsIssued;
        /// <summary>
        /// Number of external HTTP requests issued by the CloudScript function
        /// </summary>
        public int HttpRequestsIssued;
        /// <summary>
        /// Errors generated during the script execution, if any
        /// </summary>
        public ScriptExecutionError Error;
    }

    /// <summary>
    /// Representation of the player’s geographical origin information.
    /// </summary>
    [Serializable]
    public class PlayerLocation
    {
        /// <summary>
        /// Designation of the continent code from which the player connected.
        /// </summary>
        public ContinentCode ContinentCode;
        /// <summary>
        /// Designation of the country from which the player connected.
        /// </summary>
        public CountryCode CountryCode;
        /// <summary>
        /// City from which the player connected.
        /// </summary>
        public string City;
        /// <summary>
        /// The GPS coordinate location of where the player connected.
        /// </summary>
        public Nullable<double> Latitude;
        /// <summary>
        /// The GPS coordinate location of where the player connected.
        /// </summary>
        public Nullable<double> Longitude;
    }

    /// <summary>
    /// Model type used to represent ad campaign attribution details in player profiles
    /// </summary>
    [Serializable]
    public class AdCampaignAttribution
    {
        /// <summary>
        /// Name of the platform responsible for the attribution.
        /// </summary>
        public string Platform;
        /// <summary>
        /// Identifier of the attributed campaign.
        /// </summary>
        public string CampaignId;
        /// <summary>
        /// The date and time supplied by the attribution platform as to when the attribution occured, in UTC format.
        /// </summary>
        public DateTime AttributedAt;
    }

    /// <summary>
    /// Model class for storing notification endpoints for device types that support them.
    /// This structure follows the AWS naming scheme
    /// </summary>
    [Serializable]
    public class PushNotificationRegistration
    {
        /// <summary>
        /// The platform the device uses for push notifications.
        /// </summary>
        public Nullable<PushNotificationPlatform> Platform;
        /// <summary>
        /// The ARN of the endpoint to post a notification to
        /// </summary>
        public string NotificationEndpointARN;
    }

    /// <summary>
    /// Model class for storing user data for the most common sign in providers
    /// </summary>
    [Serializable]
    public class PlayerLinkedAccount
    {
        /// <summary>
        /// The identity provider this user identified with
        /// </summary>
        public Nullable<LoginIdentityProvider> Platform;
        /// <summary>
        /// The provider specific identification assigned to this user
        /// </summary>
        public string PlatformUserId;
        /// <summary>
        /// The platform specific username tied to this user
        /// </summary>
        public string Username;
        /// <summary>
        /// The platform specific user email, if one is known and available
        /// </summary>
        public string Email;
    }

    /// <summary>
    /// model for statistics use in GetPlayerStatistics and related
    /// </summary>
    [Serializable]
    public class PlayerStatistic
    {
        /// <summary>
        /// Unique identifier of this statistic.
        /// </summary>
        public string Id;
        /// <summary>
        /// The user-supplied version of the statistic
        /// </summary>
        public int StatisticVersion;
        /// <summary>
        /// Value associated with this player statistic.
        /// </summary>
        public int StatisticValue;
        /// <summary>
        /// Unique name identification of this statistic.
        /// </summary>
        public string Name;
    }

    /// <summary>
    /// Basic container class for a type identified by Guid
    /// </summary>
    [Serializable]
    public class NameIdentifier
    {
        /// <summary>
        /// Type name being identified
        /// </summary>
        public string Name;
        /// <summary>
        /// Unique ID of the type
        /// </summary>
        public string Id;
    }

    /// <summary>
    /// All updatable settings for the title are listed here.
    /// </summary>
    [Serializable]
    public class APISettings
    {
        /// <summary>
        /// TitleAPISettingsChangedEventData carries two snapshots of this type, before and after.
        /// Comparing them field by field shows which toggle changed. When true, client API calls
        /// may add virtual currency to a player.
        /// </summary>
        public bool AllowClientToAddVirtualCurrency;
        /// <summary>
        /// When true, client API calls may subtract virtual currency from a player.
        /// </summary>
        public bool AllowClientToSubtractVirtualCurrency;
        /// <summary>
        /// When true, the client may post player statistics directly.
        /// </summary>
        public bool AllowClientToPostPlayerStatistics;
        /// <summary>
        /// When true, the client may request that game servers be started.
        /// </summary>
        public bool AllowClientToStartGames;
        /// <summary>
        /// When true, the server API may delete users.
        /// </summary>
        public bool AllowServerToDeleteUsers;
        /// <summary>
        /// When true, payments run against the payment providers' sandbox environments.
        /// </summary>
        public bool UseSandboxPayments;
        /// <summary>
        /// When true, game servers come from an external provider.
        /// </summary>
        public bool UseExternalGameServerProvider;
        /// <summary>
        /// When true, more than one player may hold the same display name.
        /// </summary>
        public bool AllowNonUniquePlayerDisplayNames;
        public bool EnableClientIPAddressObfuscation;
        /// <summary>
        /// When true, custom data must be valid JSON.
        /// </summary>
        public bool RequireCustomDataJSONFormat;
        /// <summary>
        /// When true, API access for the title is turned off.
        /// </summary>
        public bool DisableAPIAccess;
    }

    /// <summary>
    /// Mapping Name and ID (Guid) of a record.
    /// </summary>
    [Serializable]
    public class NameId
    {
        /// <summary>
        /// Name identifier of the object
        /// </summary>
        public string Name;
        /// <summary>
        /// Guid Id of the object
        /// </summary>
        public string Id;
    }

    /// <summary>
    /// Historical record of the event execution for the event processor.
    /// </summary>
    [Serializable]
    public class PlayStreamEventHistory
    {
        /// <summary>
        /// The ID of the trigger which triggers the event being processed.The events emitted via PlayFab trigger will have this field.
        /// </summary>
        public string ParentTriggerId;
        /// <summary>
        /// The ID of the event that triggers the event. Events created by event processors (like CloudScript trigger of PlayStream processor) will have this field              
        /// </summary>
        public string ParentEventId;
        /// <summary>
        /// Whether this event triggered events.Only events created by event processors (like CloudScript trigger of PlayStream processor) can have this field.
        /// </summary>
        public bool TriggeredEvents;
    }
}
