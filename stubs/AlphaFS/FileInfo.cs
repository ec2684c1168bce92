// Stand-in for Alphaleonis.Win32.Filesystem.FileInfo (AlphaFS, Windows-only): the members the files call, over System.IO.FileInfo.
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
  public sealed class FileInfo : FileSystemInfo
  {
    public FileInfo(string fileName) : this(new System.IO.FileInfo(fileName))
    {
    }

    internal FileInfo(System.IO.FileInfo info) : base(info)
    {
    }

    private System.IO.FileInfo file { get { return (System.IO.FileInfo)_info; } }

    public long Length { get { return file.Length; } }
    public string DirectoryName { get { return file.DirectoryName; } }

    public FileStream Open(FileMode mode, FileAccess access, FileShare share)
    {
      return file.Open(mode, access, share);
    }

    public FileInfo CopyTo(string destFileName, bool overwrite)
    {
      return new FileInfo(file.CopyTo(destFileName, overwrite));
    }
  }
}
