/*
 * Static helpers for a Unity app: path fields built from Unity's data folders, platform checks,
 * file and folder copying, and capturing a screen region into a texture. The GameObject capture
 * overload hands objects with an exact RectTransform to the RectTransform overload. For other
 * objects it computes screen corners itself. Both overloads read from the active render target
 * with ReadPixels, so what they return depends on what has been rendered when they are called.
 */
using System.IO;
using UnityEngine;
using BRIREVAN.Extensions;

namespace BRIREVAN
{
	public static class ApplicationHelper
	{
		/// <summary>
		/// The folder that contains Application.dataPath. These static fields are evaluated once,
		/// when the class is first used.
		/// </summary>
		public static string AppPath = Directory.GetParent(Application.dataPath).ToString();
		public static string AppAssets = Path.Combine(AppPath, "Assets/Resources");
		public static string BrandingPath = Path.Combine(AppPath, "Branding");
		/// <summary>
		/// Kept under persistentDataPath rather than AppPath, so it does not depend on the install
		/// folder.
		/// </summary>
		public static string AnalyticsCacheFilename = Path.Combine(Application.persistentDataPath, "GUA-offline-queue.dat");


		public static void Quit()
		{
			Application.Quit();
		}

		public static bool IsMobile()
		{
			return   (Application.platform == RuntimePlatform.tvOS) ||
					 (Application.platform == RuntimePlatform.IPhonePlayer) ||
					 (Application.platform == RuntimePlatform.Android) ||
					 (Application.platform == RuntimePlatform.WP8Player);
		}

		public static bool IsDesktop()
		{
			return	(Application.platform == RuntimePlatform.OSXEditor) ||
					(Application.platform == RuntimePlatform.OSXPlayer) ||
					(Application.platform == RuntimePlatform.WindowsEditor) ||
					(Application.platform == RuntimePlatform.WindowsPlayer) ||
					(Application.platform == RuntimePlatform.LinuxPlayer);
		}

		public static void UnloadUnusedAssets()
		{
			Resources.UnloadUnusedAssets();
		}

		public static PlatformFlags PlatformFlags
		{
			get
			{
				// Always yields Standalone | StandaloneWin; Application.platform is not consulted.
				PlatformFlags rv = PlatformFlags.None;

				rv |= PlatformFlags.Standalone;
				rv |= PlatformFlags.StandaloneWin;

				return rv;
			}
		}
		public static void CopyFile(string from, string to)
		{
			// File.Copy does not create missing folders, so the target's parent directory is
			// created first.
			string toDir = Path.GetDirectoryName(to);
			if (!Directory.Exists(toDir))
			{
				Directory.CreateDirectory(toDir);
			}

			// Copy the file and overwrite if it exists  
			File.Copy(from, to, true);
		}

		/// <summary>
		/// Copies only top-level files of from that match pattern, overwriting existing ones;
		/// subfolders are not visited.
		/// </summary>
		public static void CopyFiles(string from, string to, string pattern)
		{
			// Create it if it doesn't exist
			if (!Directory.Exists(to))
			{
				Directory.CreateDirectory(to);
			}

			string[] sourceFiles = Directory.GetFiles(from, pattern);

			foreach (var source in sourceFiles)
			{
				string fileName = Path.GetFileName(source);
				string dest = Path.Combine(to, fileName);

				File.Copy(source, dest, true);
			}

		}

		public static void CopyFolder(string sourceDirName, string destDirName, bool copySubDirs = false)
		{
			DirectoryInfo dir = new DirectoryInfo(sourceDirName);

			if (!dir.Exists)
			{
				throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
			}

			// Subfolders are listed before the destination is created, so a destination nested
			// inside the source is not itself copied by the recursion.
			DirectoryInfo[] dirs = dir.GetDirectories();

			// If the destination directory doesn't exist, create it. 
			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}

			// Get the file contents of the directory to copy.
			FileInfo[] files = dir.GetFiles();

			foreach (FileInfo file in files)
			{
				// Create the path to the new copy of the file.
				string temppath = Path.Combine(destDirName, file.Name);

				// Copy the file. 
				file.CopyTo(temppath, false);
			}

			// If copySubDirs is true, copy the subdirectories.
			if (copySubDirs)
			{
				foreach (DirectoryInfo subdir in dirs)
				{
					// Create the subdirectory in the destination folder. 
					string temppath = Path.Combine(destDirName, subdir.Name);

					// Copy the subdirectories.
					CopyFolder(subdir.FullName, temppath, copySubDirs);
				}
			}
		}

		public static Texture2D CaptureTexture(GameObject go, int margin = 0)
		{
			// Exact type comparison, so only a plain RectTransform takes the UI path.
			if (go.transform.GetType() == typeof(RectTransform))
			{
				RectTransform rt = (RectTransform)go.transform;
				return CaptureTexture(rt, margin);
			}
			else
			{
				Vector3[] corners = new Vector3[4];
				go.transform.GetScreenCorners(corners);

				Vector3 bottomLeft = corners[0];
				Vector3 topRight = corners[2];
				// Margin pushes both corners outward; corners (10,20) and (110,70) with margin 5
				// become (5,15) and (115,75), giving a 110x60 capture.
				bottomLeft.x -= margin;
				bottomLeft.y -= margin;
				topRight.x += margin;
				topRight.y += margin;


				int height;
				int width;

				// Abs keeps the size positive whichever corner is higher.
				height = Mathf.Abs(Mathf.FloorToInt(bottomLeft.y - topRight.y));
				width = Mathf.Abs(Mathf.FloorToInt(bottomLeft.x - topRight.x));

				int startCaptureX = Mathf.FloorToInt(bottomLeft.x);
				int startCaptureY = Mathf.FloorToInt(bottomLeft.y);

				Rect captureArea = new Rect(startCaptureX, startCaptureY, width, height);

				// RGB24 without mipmaps; Apply uploads the read pixels so the texture can be
				// drawn.
				Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
				tex.ReadPixels(captureArea, 0, 0);
				tex.Apply();

				return tex;

			}
		}

		public static Texture2D CaptureTexture(RectTransform rectTransform = null, int margin = 0)
		{
			Rect captureArea;

			// With no rectTransform, the whole screen is captured, and any margin extends the area
			// past the screen edges.
			int width = Screen.width;
			int height = Screen.height;
			int xCapture = 0;
			int yCapture = 0;

			if (rectTransform != null)
			{
				Vector3[] corners = new Vector3[4];
				rectTransform.GetWorldCorners(corners);

				Vector3 bottomLeft = corners[0];
				Vector3 topRight = corners[2];

				// Casting truncates toward zero instead of flooring, so a width of 99.7 becomes
				// 99.
				height = (int)Mathf.Abs(bottomLeft.y - topRight.y);
				width = (int)Mathf.Abs(bottomLeft.x - topRight.x);

				xCapture = (int)bottomLeft.x;
				yCapture = (int)bottomLeft.y;
			}

			// Example: a 100x50 area at (10,10) with margin 4 becomes 108x58 at (6,6).
			width += margin * 2;
			height += margin * 2;
			xCapture -= margin;
			yCapture -= margin;
			captureArea = new Rect(xCapture, yCapture, width, height);

			Texture2D texture = new Texture2D((int)captureArea.width, (int)captureArea.height, TextureFormat.RGB24, false);
			texture.ReadPixels(captureArea, 0, 0);
			texture.Apply();

			return texture;

		}
	}
}
