/*
 * Keeps the current resolution and fullscreen flag and stores them in a small binary file under
 * the user's application data folder. ResolutionChanged is raised whenever SetResolution or
 * LoadDefault changes them. Load reads the file if present and otherwise writes 1920x1080
 * fullscreen to it, so Save and Load must keep the same field order.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;

namespace Belvinix
{
	[Serializable]
	public class GraphicsData
	{
		public int ResolutionWidth, ResolutionHeight;
		public bool Fullscreen;
	}

	static class GraphicsSettings
	{
		/// <summary>
		/// Nine bytes: two 32-bit ints and then one boolean byte, in the order Save writes them.
		/// </summary>
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix", "Graphics.dat");
		static int resolutionWidth, resolutionHeight;
		static bool fullscreen;

		//Resolution change event.
		public static event EventHandler ResolutionChanged;
		public delegate void ClickEventHandler(EventArgs e);
		public static int ResolutionWidth
		{
			get { return resolutionWidth; }
		}
		public static int ResolutionHeight
		{
			get { return resolutionHeight; }
		}
		public static bool Fullscreen
		{
			get { return fullscreen; }
		}

		//Sets the desired resolution.
		public static void SetResolution(int resolutionWidth, int resolutionHeight, bool fullscreen)
		{
			GraphicsSettings.resolutionWidth = resolutionWidth;
			GraphicsSettings.resolutionHeight = resolutionHeight;
			GraphicsSettings.fullscreen = fullscreen;
			// Listeners run synchronously after all three fields are set, so they see a consistent
			// width, height and flag.
			OnResolutionChanged(EventArgs.Empty);
		}

		//Saves the settings.
		public static void Save()
		{
			// When the folder is missing, the current values are replaced with the defaults,
			// raising ResolutionChanged, before anything is written.
			if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix")))
			{
				LoadDefault();
				Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix"));
			}
			FileStream fs = File.Create(path);
			BinaryWriter bw = new BinaryWriter(fs);

			GraphicsData data = new GraphicsData();
			data.ResolutionWidth = resolutionWidth;
			data.ResolutionHeight = resolutionHeight;
			data.Fullscreen = fullscreen;

			FastDebug.Write(resolutionWidth);

			bw.Write(data.ResolutionWidth);
			bw.Write(data.ResolutionHeight);
			bw.Write(data.Fullscreen);
			bw.Close();
		}

		//Loads settings if they exist, otherwise saves the defaults.
		public static void Load()
		{
			if (File.Exists(path))
			{
				using FileStream fs = File.Open(path, FileMode.Open);
				BinaryReader br = new BinaryReader(fs);

				GraphicsData data = new GraphicsData();
				// Same order as Save: width, height, fullscreen.
				data.ResolutionWidth = br.ReadInt32();
				data.ResolutionHeight = br.ReadInt32();
				data.Fullscreen = br.ReadBoolean();
				br.Close();

				resolutionWidth = data.ResolutionWidth;
				resolutionHeight = data.ResolutionHeight;
				fullscreen = data.Fullscreen;
			}
			else
			{
				// The fields are assigned directly, so ResolutionChanged isn't raised here; Save
				// still raises it through LoadDefault if the folder doesn't exist yet.
				resolutionWidth = 1920;
				resolutionHeight = 1080;
				fullscreen = true;
				Save();
			}
		}

		//Resolution changing events handling.
		static void OnResolutionChanged(EventArgs e)
		{
			// Copying the handler to a local first means a listener removed between the null check
			// and the call can't cause a null invocation; sender is null because the class is
			// static.
			EventHandler handler = ResolutionChanged;
			if (handler != null)
			{
				handler(null, e);
			}
		}


		//Loads the default settings.
		public static void LoadDefault()
		{
			SetResolution(1920, 1080, true);
		}
	}
}
