// Stand-in for the Facebook SDK's result objects (what FacebookDelegate callbacks receive): the
// parsed dictionary, the raw JSON text, an error or a cancel, plus each kind's own field. The
// interfaces are src/'s (src/Facebook/Unity).
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	internal class LocalResult : IResult
	{
		public LocalResult(IDictionary<string, object> result, string error, bool cancelled)
		{
			Error = error;
			Cancelled = cancelled;
			ResultDictionary = result;
			RawResult = result != null ? JsonConvert.SerializeObject(result) : (error != null ? "{\"error\":" + JsonConvert.SerializeObject(error) + "}" : string.Empty);
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled { get; private set; }
	}

	internal class LocalLoginResult : LocalResult, ILoginResult
	{
		public LocalLoginResult(IDictionary<string, object> result, string error, AccessToken token) : base(result, error, false)
		{
			AccessToken = token;
		}

		public AccessToken AccessToken { get; private set; }
	}

	internal class LocalGraphResult : LocalResult, IGraphResult
	{
		public LocalGraphResult(IDictionary<string, object> result, string error, Texture2D texture) : base(result, error, false)
		{
			Texture = texture;
		}

		/// <summary>
		/// Always null in this stub, whereas the SDK's graph result holds the parsed list when the
		/// answer is a JSON array.
		/// </summary>
		public IList<object> ResultList { get { return null; } }

		public Texture2D Texture { get; private set; }
	}

	internal class LocalShareResult : LocalResult, IShareResult
	{
		public LocalShareResult(IDictionary<string, object> result, string error, string postId) : base(result, error, false)
		{
			PostId = postId;
		}

		public string PostId { get; private set; }
	}

	internal class LocalAppRequestResult : LocalResult, IAppRequestResult
	{
		public LocalAppRequestResult(IDictionary<string, object> result, string error, string requestId, IEnumerable<string> to) : base(result, error, false)
		{
			RequestID = requestId;
			To = to;
		}

		public string RequestID { get; private set; }

		public IEnumerable<string> To { get; private set; }
	}
}
