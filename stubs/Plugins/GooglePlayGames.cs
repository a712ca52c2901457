// Stand-in for the Google Play Games plugin's Java wrapper types that src/Com names: plain types, no Java bridge.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }

    public interface PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
