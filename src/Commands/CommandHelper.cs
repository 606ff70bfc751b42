/*
 * Lists names for autocompletion: the .txt files in the folder of the key's settings filename,
 * stripped of path and extension, or an empty array when that folder is missing.
 */
using System.Collections.Generic;
using System.IO;

namespace BRIREVAN.Commands
{
	public class CommandHelper
	{
		public static IEnumerable<string> AutocompleteFileName(SettingsKey key)
		{
			string filename = Settings.FilenameFromKey(key.ToString() + "tmp", ".txt");
			string path = Path.GetDirectoryName(filename);

			string[] files = new string[0];
			if (Directory.Exists(path))
			{
				files = Directory.GetFiles(path, "*.txt");
				for (int i = 0; i < files.Length; i++)
				{
					files[i] = Path.GetFileNameWithoutExtension(files[i]);
				}
			}
			return files;
		}
	}
}
