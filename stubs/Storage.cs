// Replacement for Microsoft.Xna.Framework.Storage, which MonoGame does not have. The storage device
// is this machine: the selector completes at once, and each container is a folder under
// ~/SavedGames/<program name>/, as XNA on Windows keeps saves in a SavedGames folder.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private readonly string folder;

        private StorageDevice(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// callback and state are ignored here and in BeginOpenContainer: unlike XNA, which calls
        /// the callback once the operation completes and hands state back as AsyncState, this stub
        /// never calls it, and the result's AsyncState is null.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Task.FromResult(new StorageDevice(Path.Combine(home, "SavedGames", Assembly.GetEntryAssembly().GetName().Name)));
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public bool IsConnected { get { return Directory.Exists(folder); } }

        public long FreeSpace { get { return new DriveInfo(folder).AvailableFreeSpace; } }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Task.FromResult(new StorageContainer(Path.Combine(folder, displayName)));
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public void Dispose()
        {
        }
    }
}
