// Stand-in for the SimpleDiskUtils plug-in's DiskUtils (not rebuilt): reports the free space, in MB, of the drive that holds the app's data folder.
using System;
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		public static int CheckAvailableSpace(bool isExternalStorage = true)
		{
			string path = Application.persistentDataPath;
			if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
			{
				path = AppContext.BaseDirectory;
			}
			DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
			return (int)(drive.AvailableFreeSpace / (1024L * 1024L));
		}
	}
}
