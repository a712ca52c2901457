/*
 * Contract for an ad provider that can cache, show and hide an ad described by AdInfo.
 */
using UnityEngine;

namespace AD
{
	public interface AdInterface
	{
		void Cache (AdInfo adinfo);
		void Show (AdInfo adinfo);
		void Hide (AdInfo adinfo);
	}
}
