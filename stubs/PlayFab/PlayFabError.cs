// Stand-in for the PlayFab SDK's PlayFabError: the error a failed call hands to its error callback.
namespace PlayFab
{
	public class PlayFabError
	{
		public int HttpCode;
		public string Error;
		public string ErrorMessage;

		public string GenerateErrorReport()
		{
			return Error + ": " + ErrorMessage;
		}
	}
}
