// Stand-in for the Facebook SDK's Facebook.Unity types (not here): results, callbacks, the graph call's method and the access token.
namespace Facebook.Unity {
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult {
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult {
	}

	public interface IShareResult : IResult {
	}

	public interface IGraphResult : IResult {
	}

	public enum HttpMethod {
		GET
	}

	public class AccessToken {
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; }

		internal AccessToken(string userId) {
			UserId = userId;
		}
	}

	internal class FacebookResult : ILoginResult, IShareResult, IGraphResult {
		public string Error { get { return null; } }
		public bool Cancelled { get { return false; } }
		public string RawResult { get; }

		internal FacebookResult(string rawResult) {
			RawResult = rawResult;
		}
	}
}
