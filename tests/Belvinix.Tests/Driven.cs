using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belvinix.Tests
{
	/// <summary>
	/// The game as the player starts it, with one step run every few frames. Steps act through
	/// real mouse and keyboard input, sent to the X display with xdotool.
	/// </summary>
	class Driven : Game1
	{
		// Ended games are kept, not disposed: under Mesa, MonoGame crashes when a game starts in a
		// process where one was disposed or finalized.
		static List<Driven> ended = new List<Driven>();
		Queue<Action<Driven>> steps;
		int frame;

		Driven(Action<Driven>[] steps)
		{
			this.steps = new Queue<Action<Driven>>(steps);
		}

		protected override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			if (++frame % 6 != 0)
				return;
			if (steps.Count == 0)
				Exit();
			else
				steps.Dequeue()(this);
		}

		public static void Drive(params Action<Driven>[][] steps)
		{
			// The game before lets go of the settings' static event.
			typeof(GraphicsSettings).GetField("ResolutionChanged", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			Driven game = new Driven(steps.SelectMany(s => s).ToArray());
			ended.Add(game);
			game.Run();
		}

		public static string Folder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belvinix"); }
		}

		//Starts the next run from no settings files, or from a graphics settings file alone.
		public static void Fresh()
		{
			if (Directory.Exists(Folder))
				Directory.Delete(Folder, true);
		}

		public static void Fresh(int width, int height, bool fullscreen)
		{
			Fresh();
			Directory.CreateDirectory(Folder);
			using (BinaryWriter file = new BinaryWriter(File.Create(Path.Combine(Folder, "Graphics.dat"))))
			{
				file.Write(width);
				file.Write(height);
				file.Write(fullscreen);
			}
		}

		static void Xdo(string args)
		{
			using (Process xdotool = Process.Start("xdotool", args))
				xdotool.WaitForExit();
		}

		public static Action<Driven>[] Do(params Action<Driven>[] steps)
		{
			return steps;
		}

		//Presses the left button just inside a point of the window, and releases it after the given steps.
		public static Action<Driven>[] Click(Func<Driven, Vector2> at, params Action<Driven>[] held)
		{
			Action<Driven> press = g => Xdo("mousemove " + (g.Window.ClientBounds.X + (int)at(g).X + 8) + " " + (g.Window.ClientBounds.Y + (int)at(g).Y + 8) + " mousedown 1");
			return Do(press).Concat(held).Concat(Do(g => Xdo("mouseup 1"))).ToArray();
		}

		public static Action<Driven> Key(string name, bool down)
		{
			return g => Xdo((down ? "keydown " : "keyup ") + name);
		}

		public static Action<Driven>[] Press(params string[] names)
		{
			return names.SelectMany(name => Do(Key(name, true), Key(name, false))).ToArray();
		}

		//Holds a key down for the given number of steps.
		public static Action<Driven>[] Hold(string name, int steps)
		{
			return Do(Key(name, true)).Concat(Enumerable.Repeat<Action<Driven>>(g => { }, steps)).Concat(Do(Key(name, false))).ToArray();
		}

		public static Action<Driven>[] Fail(string why)
		{
			return Do(g => Assert.Fail(why));
		}
	}
}
