using System;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace Belvinix
{
	//The serializable version of the bindings.
	[Serializable]
	public class BindingsData
	{
		public Keys Up, Down, Left, Right, Back;
	}

	//The actual class that you use.
	static class Bindings
	{
		//The bindings from the options.
		public static Keys Up, Down, Left, Right, Back;
		//The path where they are saved at.
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix", "Bindings.dat");
	
		//Loads up the bindings for ESDF option.
		public static void LoadESDF()
		{
			// The ESDF preset uses E and D for up and down and S and F for left and right, keeping
			// Escape as Back.
			Up = Keys.E;
			Down = Keys.D;
			Left = Keys.S;
			Right = Keys.F;
			Back = Keys.Escape;
		}

		//Loads up the bindings for WASD option.
		public static void LoadWASD()
		{
			Up = Keys.W;
			Down = Keys.S;
			Left = Keys.A;
			Right = Keys.D;
			Back = Keys.Escape;
		}

		//Saves bindings, and creates the Belvinix directory.
		public static void Save()
		{
			// File.Create fails if the folder does not exist, so the folder is made first.
			if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix")))
				Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix"));
			FileStream fs = File.Create(path);
			BinaryWriter bw = new BinaryWriter(fs);

			BindingsData data = new BindingsData();
			data.Up = Up;
			data.Down = Down;
			data.Left = Left;
			data.Right = Right;
			data.Back = Back;

			// File layout is five Int32 key codes in the order Up, Down, Left, Right, Back. Load
			// reads them back in this same order.
			bw.Write((int)data.Up);
			bw.Write((int)data.Down);
			bw.Write((int)data.Left);
			bw.Write((int)data.Right);
			bw.Write((int)data.Back);
			bw.Close();
		}

		//Loads up the bindings and assigns it to the static class.
		public static void Load()
		{
			// With no file, WASD is used and written straight away, so later runs take the first
			// branch.
			if (File.Exists(path))
			{
				using FileStream fs = File.Open(path, FileMode.Open);
				BinaryReader br = new BinaryReader(fs);

				BindingsData data = new BindingsData();
				data.Up = (Keys)br.ReadInt32();
				data.Down = (Keys)br.ReadInt32();
				data.Left = (Keys)br.ReadInt32();
				data.Right = (Keys)br.ReadInt32();
				data.Back = (Keys)br.ReadInt32();
				br.Close();

				Up = data.Up;
				Down = data.Down;
				Left = data.Left;
				Right = data.Right;
				Back = data.Back;
			}
			else
			{
				LoadWASD();
				Save();
			}
		}
	}
}
