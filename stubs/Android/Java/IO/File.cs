// Stand-in for the Android host: java.io.File over System.IO.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string _path;

        public File(string path)
        {
            _path = path;
        }

        public string AbsolutePath
        {
            // GetFullPath also folds . and .. segments, which Java's getAbsolutePath keeps.
            get { return Path.GetFullPath(_path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(_path) || Directory.Exists(_path);
        }

        // Like Java, only a file or an empty folder is deleted.
        public bool Delete()
        {
            if (System.IO.File.Exists(_path))
            {
                System.IO.File.Delete(_path);
                return true;
            }
            if (Directory.Exists(_path) && Directory.GetFileSystemEntries(_path).Length == 0)
            {
                Directory.Delete(_path);
                return true;
            }
            return false;
        }

        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            Directory.CreateDirectory(_path);
            return true;
        }
    }
}
