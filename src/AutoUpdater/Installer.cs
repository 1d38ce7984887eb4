using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace AutoUpdater
{
    public abstract class Installer : MonoBehaviour
    {
        /// <summary>
        /// Created at declaration so it is never null when invoked from code.
        /// </summary>
        public UnityEvent OnInstallingGame = new UnityEvent();

        /// <summary>
        /// Installs the source directory into the target directory.
        /// </summary>
        public abstract Task<bool> Install(string source, string target);
    }
}
