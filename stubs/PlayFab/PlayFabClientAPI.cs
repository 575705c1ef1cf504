// Stand-in for the PlayFab SDK's PlayFabClientAPI: the client calls the game makes, with the SDK's
// request/result/callback shapes, answered by the local game server (PlayFabServer) on the next frame.
using System;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.Login("custom:" + request.CustomId, request.CreateAccount == true, request.InfoRequestParameters), resultCallback, errorCallback);
		}

		/// <summary>The server auth code stands for the Google account (the real service exchanges it for the account id).</summary>
		public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.Login("google:" + request.ServerAuthCode, request.CreateAccount == true, request.InfoRequestParameters), resultCallback, errorCallback);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.UpdateDisplayName(request.DisplayName), resultCallback, errorCallback);
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.UpdateUserData(request.Data), resultCallback, errorCallback);
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.ExecuteCloudScript(request.FunctionName, request.FunctionParameter), resultCallback, errorCallback);
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.GetLeaderboard(request.StatisticName, request.StartPosition, request.MaxResultsCount ?? 10), resultCallback, errorCallback);
		}

		public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(() => PlayFabServer.ConsumeItem(request.ItemInstanceId), resultCallback, errorCallback);
		}

		// The server handles the request when it answers, on the next frame, never inside the call.
		static void Answer<T>(Func<T> handle, Action<T> resultCallback, Action<PlayFabError> errorCallback)
		{
			Later.Run(0f, () =>
			{
				T result;
				try
				{
					result = handle();
				}
				catch (PlayFabServer.Refusal refusal)
				{
					if (errorCallback != null) errorCallback(refusal.Error);
					return;
				}
				if (resultCallback != null) resultCallback(result);
			});
		}
	}
}
