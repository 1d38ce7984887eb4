/*
 * Installs an update by checking that the archive exists, raising OnInstallingGame, then
 * extracting it through Zipper.Unzip; a missing archive is logged and reports false.
 */
using System.IO;
using System.Threading.Tasks;

namespace AutoUpdater
{
    public class ZipInstaller : Installer
    {
        public override async Task<bool> Install(string source, string target)
        {
            if (!File.Exists(source)) {
                Logger.Error(Messages.FileNotFound(source));
                return await Task.FromResult(false);
            }
            
            OnInstallingGame?.Invoke();
            return await Task.FromResult(Zipper.Unzip(source, target));
        }
    }
}
