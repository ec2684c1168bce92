// Stand-in for Alphaleonis.Win32.Filesystem.Path (AlphaFS, Windows-only): the members the files call, over System.IO.Path.
namespace Alphaleonis.Win32.Filesystem
{
  public static class Path
  {
    /// <summary>
    /// This takes the host's separator, which is '/' on Linux or macOS; AlphaFS fixes it to the
    /// Windows backslash.
    /// </summary>
    public static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;

    public static string Combine(params string[] paths)
    {
      return System.IO.Path.Combine(paths);
    }

    public static string GetDirectoryName(string path)
    {
      return System.IO.Path.GetDirectoryName(path);
    }

    public static string GetFileName(string path)
    {
      return System.IO.Path.GetFileName(path);
    }

    public static string GetExtension(string path)
    {
      return System.IO.Path.GetExtension(path);
    }

    public static string GetFullPath(string path)
    {
      return System.IO.Path.GetFullPath(path);
    }

    public static string GetPathRoot(string path)
    {
      return System.IO.Path.GetPathRoot(path);
    }

    public static bool IsPathRooted(string path)
    {
      return System.IO.Path.IsPathRooted(path);
    }
  }
}
