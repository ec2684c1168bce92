// Stand-in for Alphaleonis.Win32.Filesystem.DirectoryInfo (AlphaFS, Windows-only): the members the files call, over System.IO.DirectoryInfo.
using System;
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
  public sealed class DirectoryInfo : FileSystemInfo
  {
    public DirectoryInfo(string path) : this(new System.IO.DirectoryInfo(path))
    {
    }

    internal DirectoryInfo(System.IO.DirectoryInfo info) : base(info)
    {
    }

    private System.IO.DirectoryInfo directory { get { return (System.IO.DirectoryInfo)_info; } }

    public FileInfo[] GetFiles()
    {
      return Array.ConvertAll(directory.GetFiles(), f => new FileInfo(f));
    }

    public FileInfo[] GetFiles(string searchPattern, SearchOption searchOption)
    {
      return Array.ConvertAll(directory.GetFiles(searchPattern, searchOption), f => new FileInfo(f));
    }

    public DirectoryInfo[] GetDirectories()
    {
      return Array.ConvertAll(directory.GetDirectories(), d => new DirectoryInfo(d));
    }

    public FileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption)
    {
      return Array.ConvertAll(directory.GetFileSystemInfos(searchPattern, searchOption), From);
    }

    public DirectoryInfo CreateSubdirectory(string path)
    {
      return new DirectoryInfo(directory.CreateSubdirectory(path));
    }

    public void MoveTo(string destDirName)
    {
      directory.MoveTo(destDirName);
    }

    public void Delete(bool recursive)
    {
      directory.Delete(recursive);
    }
  }
}
