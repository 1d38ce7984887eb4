/*
 * Abstract Unity component that concrete clients extend to fetch the remote version and download
 * the game to a given path; Launcher calls GetRemoteVersion, then Download when the versions
 * differ.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace AutoUpdater
{
	public abstract class Client : MonoBehaviour
	{
		[Header("Client Settings")]
		[Tooltip("Optional authenticator to be used when communicating with the server.")]
		public AutoUpdaterAuthenticator Authenticator;
		
		// Events
		public UnityEvent OnDownloadStarted;
		public DownloadProgressEvent OnDownloadProgress;
		public abstract Task<string> GetRemoteVersion();

		/// <summary>
		/// Downloads the game.
		/// </summary>
		public abstract Task<bool> Download(string downloadLocation);
	}
}
