// Stand-in for Alphaleonis.Win32.Filesystem.File (AlphaFS, Windows-only): the members the files call, over System.IO.File.
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
  public static class File
  {
    public static bool Exists(string path)
    {
      return System.IO.File.Exists(path);
    }

    public static FileStream Create(string path)
    {
      return System.IO.File.Create(path);
    }

    public static void Delete(string path)
    {
      System.IO.File.Delete(path);
    }

    public static void Move(string sourceFileName, string destFileName)
    {
      System.IO.File.Move(sourceFileName, destFileName);
    }

    public static string ReadAllText(string path)
    {
      return System.IO.File.ReadAllText(path);
    }

    public static void WriteAllText(string path, string contents)
    {
      System.IO.File.WriteAllText(path, contents);
    }

    public static void SetAttributes(string path, FileAttributes fileAttributes)
    {
      System.IO.File.SetAttributes(path, fileAttributes);
    }
  }
}
