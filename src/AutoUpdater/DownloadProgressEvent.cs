/*
 * Serializable UnityEvent carrying one int, so Inspector listeners can be bound to it.
 */
using UnityEngine.Events;

namespace AutoUpdater
{
	[System.Serializable]
	public class DownloadProgressEvent : UnityEvent<int>
	{
	}
}
