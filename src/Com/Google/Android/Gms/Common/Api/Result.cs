/*
 * Base contract for Google Play services results: any result can be asked for its Status.
 */
using Com.Google.Android.Gms.Common.Api;


namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus ();
	}
}
