// Stand-in for Alphaleonis.Win32.Filesystem.Directory (AlphaFS, Windows-only): the members the files call, over System.IO.Directory.
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
  public static class Directory
  {
    public static bool Exists(string path)
    {
      return System.IO.Directory.Exists(path);
    }

    public static DirectoryInfo CreateDirectory(string path)
    {
      return new DirectoryInfo(System.IO.Directory.CreateDirectory(path));
    }

    public static void Delete(string path, bool recursive)
    {
      System.IO.Directory.Delete(path, recursive);
    }

    public static void Move(string sourceDirName, string destDirName)
    {
      System.IO.Directory.Move(sourceDirName, destDirName);
    }

    public static string[] GetDirectories(string path)
    {
      return System.IO.Directory.GetDirectories(path);
    }

    public static string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
    {
      return System.IO.Directory.GetDirectories(path, searchPattern, searchOption);
    }

    public static string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
    {
      return System.IO.Directory.GetFiles(path, searchPattern, searchOption);
    }
  }
}
