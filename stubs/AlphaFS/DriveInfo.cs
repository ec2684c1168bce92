// Stand-in for Alphaleonis.Win32.Filesystem.DriveInfo (AlphaFS, Windows-only): the members the files call, over System.IO.DriveInfo.
using System;
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
  public sealed class DriveInfo
  {
    private readonly System.IO.DriveInfo _drive;

    public DriveInfo(string driveName) : this(new System.IO.DriveInfo(driveName))
    {
    }

    private DriveInfo(System.IO.DriveInfo drive)
    {
      _drive = drive;
    }

    public static DriveInfo[] GetDrives()
    {
      return Array.ConvertAll(System.IO.DriveInfo.GetDrives(), d => new DriveInfo(d));
    }

    public string Name { get { return _drive.Name; } }
    public DriveType DriveType { get { return _drive.DriveType; } }
    public long AvailableFreeSpace { get { return _drive.AvailableFreeSpace; } }
  }
}
