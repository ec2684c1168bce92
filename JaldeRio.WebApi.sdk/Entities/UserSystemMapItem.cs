/*
 * Ties an AppID to a system name and type, an app version, and an OS type and version; the types
 * are ints and the versions are strings.
 */
using System;
namespace	JaldeRio.WebApi.sdk.Entities
{
	[Serializable]
	public class UserSystemMapItem
	{
		public int AppID { get; set; }

		public string SystemName { get; set; }

		public int SystemType { get; set; }

		public string APPVersion { get; set; }

		public int OSType { get; set; }

		public string OSVersion { get; set; }
	}
}
