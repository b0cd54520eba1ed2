// Stand-ins for java.io.FileInputStream and java.io.FileOutputStream as IKVM maps them: plain file
// streams that, like Java's, let other handles read, write or delete the file while they are open.
using System.IO;

namespace java.io
{
    public class FileInputStream : FileStream
    {
        public FileInputStream(string path)
            : base(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)
        {
        }
    }

    public class FileOutputStream : FileStream
    {
        public FileOutputStream(string path)
            : base(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete)
        {
        }
    }
}
