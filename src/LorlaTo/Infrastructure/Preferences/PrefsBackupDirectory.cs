/*
 * Opens the configured backup folder in the file explorer and creates it first if it is missing.
 * Any failure is logged together with the path instead of being thrown.
 */
using System;
using System.IO;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.ViewModels;


namespace LorlaTo.Infrastructure.Preferences
{
	public sealed class PrefsBackupDirectory : IPrefsBackupDirectory
	{
		private readonly string m_Path;
		private readonly Action<string> m_ExploreDirectory;
		private readonly IDebug m_Debug;


		public PrefsBackupDirectory(string path, Action<string> exploreDirectory, IDebug debug)
		{
			// Empty and whitespace-only paths are rejected as well as null.
			if (string.IsNullOrWhiteSpace(path)) throw new ParameterException("path", path);
			if (exploreDirectory == null) throw new ParameterException(nameof(exploreDirectory), exploreDirectory);
			if (debug == null) throw new ParameterException(nameof(debug), debug);

			m_Path = path;
			m_ExploreDirectory = exploreDirectory;
			m_Debug = debug;
		}


		public void Open()
		{
			try
			{
				if (!Directory.Exists(m_Path))
				{
					Directory.CreateDirectory(m_Path);
				}
				m_ExploreDirectory(m_Path);
			}
			catch (Exception e)
			{
				// The caller sees no error, only the log entry.
				m_Debug.Log(ImportanceType.Error, e, "Failed to open backup folder at: " + m_Path);
			}
		}
	}
}
