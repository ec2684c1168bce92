// Stand-in for Alphaleonis.Win32.Filesystem.FileSystemInfo (AlphaFS, Windows-only): the members the files call, over System.IO.FileSystemInfo.
using System;
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
  public abstract class FileSystemInfo
  {
    protected readonly System.IO.FileSystemInfo _info;

    protected FileSystemInfo(System.IO.FileSystemInfo info)
    {
      _info = info;
    }

    internal static FileSystemInfo From(System.IO.FileSystemInfo info)
    {
      var directory = info as System.IO.DirectoryInfo;
      if (directory != null)
        return new DirectoryInfo(directory);
      return new FileInfo((System.IO.FileInfo)info);
    }

    public string Name { get { return _info.Name; } }
    public string FullName { get { return _info.FullName; } }
    public bool Exists { get { _info.Refresh(); return _info.Exists; } }
    public FileAttributes Attributes { get { return _info.Attributes; } }
    public DateTime LastWriteTimeUtc { get { return _info.LastWriteTimeUtc; } }
    public DateTime LastAccessTimeUtc { get { return _info.LastAccessTimeUtc; } }

    public void Delete()
    {
      _info.Delete();
    }

    public override string ToString()
    {
      return _info.ToString();
    }
  }
}
