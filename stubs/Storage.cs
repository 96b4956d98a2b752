// Stand-in for the XNA 3.1 storage calls that LoadSaveData makes, which MonoGame does not have.
// There is one storage device, chosen at once; a container is a real folder on disk,
// <local application data>/SavedGames/QuickCompo/<container name>, made when it is opened.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Task.FromResult(new StorageDevice());
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.DoNotVerify);
            return new StorageContainer(Path.Combine(root, "SavedGames", "QuickCompo", titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        public StorageContainer(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        // The folder stays on disk; there is nothing to close.
        public void Dispose()
        {
        }
    }
}
