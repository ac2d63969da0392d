/*
 * Plain serializable holders describing a resource: a file path with an optional shortcut path, a
 * directory path, and a service's name, startup mode and controller status. They hold only public
 * fields set through their constructors.
 */
using CalnoVik.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.ServiceProcess;

namespace CalnoVik
{
    [Serializable]
    public sealed class ResourceObjectFilePath
    {
        public string FilePath;
        /// <summary>
        /// Every constructor sets this to an empty string first, so it is null only if a caller
        /// assigns or passes null.
        /// </summary>
        public string ShortcutFilePath;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectFilePath()
		{
			this.ShortcutFilePath = "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectFilePath(string FilePath)
		{
			this.ShortcutFilePath = "";
			this.FilePath = FilePath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectFilePath(string FilePath, string ShortcutFilePath)
		{
			// The empty default is overwritten on the next line, so a null argument leaves the
			// field null.
			this.ShortcutFilePath = "";
			this.FilePath = FilePath;
			this.ShortcutFilePath = ShortcutFilePath;
		}
	}

    [Serializable]
    public sealed class ResourceObjectDirectoryPath
    {
        public string DirectoryPath;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectDirectoryPath()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectDirectoryPath(string DirectoryPath)
		{
			this.DirectoryPath = DirectoryPath;
		}
	}

    [Serializable]
    public sealed class ResourceObjectService
    {
        public string ServiceName;
        /// <summary>
        /// The startup mode comes from ServiceUtils and the status from the standard
        /// ServiceController enumeration.
        /// </summary>
        public ServiceUtils.ServiceStartupModes ServiceStartupMode;
        public ServiceControllerStatus Status;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectService()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceObjectService(string ServiceName, ServiceUtils.ServiceStartupModes ServiceStartupMode, ServiceControllerStatus Status)
		{
			this.ServiceName = ServiceName;
			this.ServiceStartupMode = ServiceStartupMode;
			this.Status = Status;
		}
	}
}
