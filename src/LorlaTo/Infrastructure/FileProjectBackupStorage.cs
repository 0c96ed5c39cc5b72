/*
 * Provides backup file operations on the local file system: creating a file's parent folder,
 * checking whether the file exists, and deleting it.
 */
using System.IO;
using LorlaTo.UseCases.Projects;


namespace LorlaTo.Infrastructure
{
	public sealed class FileProjectBackupStorage : IProjectBackupStorage
	{
		public void PrepareDirectory (string filepath)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filepath));
		}


		public bool Exists (string filepath)
		{
			return File.Exists(filepath);
		}


		public void Delete (string filepath)
		{
			File.Delete(filepath);
		}
	}
}
