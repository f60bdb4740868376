// Stand-in for the Google Play services binding types that src/Com/Google/Android names but does
// not hold (Com.Google.Android.Gms.Common.Api GoogleApiClient, PendingResult<R>, Status). src/
// never calls into them, so they carry no members.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	public class PendingResult<R> where R : Result
	{
	}

	public class Status
	{
	}
}
