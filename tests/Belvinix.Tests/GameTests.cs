/*
 * Drives whole games through real input and checks menus, settings files, rounds and targets
 * against the game's statics. Each Drive runs one game to its end, taking a step every sixth
 * frame. A Click therefore spans two steps, press then release, since Control counts a click only
 * on release over the control. Fresh decides which settings files the constructor finds. A
 * trailing Fail step runs only if the Quit click before it did not end the game.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Belvinix.Tests.Driven;

namespace Belvinix.Tests
{
	public class GameTests
	{
		/// <summary>
		/// A fixed window point for the Stats button; Click presses 8 pixels further in, at 38, 98.
		/// </summary>
		static Vector2 StatsButton(Driven g) { return new Vector2(30, 90); }
		/// <summary>
		/// Screen 0 is the main menu and 1 the stats screen, as these tests use it.
		/// </summary>
		static void Screen(Driven g, int screen) { Assert.Equal(screen, g.MainMenu.Screen); }

		[Fact]
		public void FirstStartWritesDefaultsAndShowsTheMainMenu()
		{
			// With the whole folder deleted, the game must have written all three files by its
			// first step, holding the defaults checked below.
			Fresh();
			Drive(Do(g =>
			{
				foreach (string file in new[] { "Graphics.dat", "Bindings.dat", "Stats.dat" })
					Assert.True(File.Exists(Path.Combine(Folder, file)));
				PresentationParameters window = g.GraphicsDevice.PresentationParameters;
				Assert.Equal((1920, 1080, true), (window.BackBufferWidth, window.BackBufferHeight, window.IsFullScreen));
				Assert.Equal((Keys.W, Keys.S, Keys.A, Keys.D, Keys.Escape), (Bindings.Up, Bindings.Down, Bindings.Left, Bindings.Right, Bindings.Back));
				Assert.Equal((0, 0, 0, 0), (Stats.Kills.Value, Stats.Deaths.Value, Stats.Wins.Value, Stats.Losses.Value));
				Screen(g, 0);
			}));
		}

		[Fact]
		public void StatsShowsTheSavedStatsAndEachWayBackReturns()
		{
			Fresh(1024, 768, false);
			Stats.Load();
			Stats.Wins.Value = 3;
			Stats.Save();
			// The file holds 3 wins while memory holds 0, so a 3 seen on the stats screen can only
			// come from Stats.Load in Game1's constructor.
			Stats.Wins.Value = 0;
			// The Back button, Return to Menu and a released Back key each lead from the stats
			// screen to screen 0.
			Drive(Click(StatsButton), Do(g => { Screen(g, 1); Assert.Equal(3, Stats.Wins.Value); }),
				Click(g => g.MainMenu.StatsMenu.Back.Pos), Do(g => Screen(g, 0)),
				Click(StatsButton), Click(g => g.MainMenu.StatsMenu.ReturnToMenu.Pos), Do(g => Screen(g, 0)),
				// One press of the Back key returns once: held down, it does not leave the screen opened again.
				Click(StatsButton), Do(Key("Escape", true)), Do(g => Screen(g, 0)), Click(StatsButton), Do(g => Screen(g, 1)),
				Do(Key("Escape", false)), Press("Escape"), Do(g => Screen(g, 0)));
		}

		[Fact]
		public void ApplyChangesTheResolutionOnlyForWholeNumbersAndSavesIt()
		{
			Fresh(1920, 1080, true);
			Vector2 width = new Vector2(242, 30), height = new Vector2(242, 70), fullscreen = new Vector2(242, 110);
			// Apply sits 120 and 60 pixels in from the bottom right corner of the current
			// resolution, so its point is worked out at each step.
			Action<Driven>[] apply = Click(g => new Vector2(GraphicsSettings.ResolutionWidth - 120, GraphicsSettings.ResolutionHeight - 60));
			// The keys 1, 2 and x in the emptied width field leave the width at 1920 after Apply;
			// then 1024 by 768 with the fullscreen box cleared is applied.
			Drive(Click(g => g.MainMenu.OptionsButton.Pos),
				Click(g => width), Press("BackSpace", "BackSpace", "BackSpace", "BackSpace", "1", "2", "x"), apply,
				Do(g => Assert.Equal(1920, g.GraphicsDevice.PresentationParameters.BackBufferWidth)),
				Click(g => width), Press("BackSpace", "BackSpace", "BackSpace", "1", "0", "2", "4"),
				Click(g => height), Press("BackSpace", "BackSpace", "BackSpace", "BackSpace", "7", "6", "8", "Return"),
				Click(g => fullscreen), apply,
				Do(g =>
				{
					PresentationParameters window = g.GraphicsDevice.PresentationParameters;
					Assert.Equal((1024, 768, false), (window.BackBufferWidth, window.BackBufferHeight, window.IsFullScreen));
					// 708 is 60 above the new 768 bottom, so ResDependentInit rebuilt the buttons;
					// the game ending on the click below shows JoinQuit joined the new Quit.
					Assert.Equal(new Vector2(30, 708), g.MainMenu.Options.Quit.Pos);
				}),
				Click(g => g.MainMenu.Options.Quit.Pos), Fail("Quit did not end the game"));
			// Read after the game ended, so these values come from the file saved in OnExiting.
			GraphicsSettings.Load();
			Assert.Equal((1024, 768, false), (GraphicsSettings.ResolutionWidth, GraphicsSettings.ResolutionHeight, GraphicsSettings.Fullscreen));
		}

		[Fact]
		public void ChosenKeysAreSavedAndUsedAtTheNextStart()
		{
			Fresh(1024, 768, false);
			// The point 120 in from the right at height 70 is expected to set Up, Down, Left and
			// Right to E, D, S and F.
			Drive(Click(g => g.MainMenu.OptionsButton.Pos), Click(g => new Vector2(GraphicsSettings.ResolutionWidth - 120, 70)),
				Do(g => Assert.Equal((Keys.E, Keys.D, Keys.S, Keys.F), (Bindings.Up, Bindings.Down, Bindings.Left, Bindings.Right))),
				Click(g => g.MainMenu.OptionsButton.Pos), Click(g => g.MainMenu.Options.Quit.Pos), Fail("Quit did not end the game"));
			// Game1's constructor in the next Drive calls Bindings.Load, so the E checked there is
			// read back from what OnExiting saved.
			Bindings.LoadWASD();
			Drive(Do(g => Assert.Equal(Keys.E, Bindings.Up)));
		}

		[Fact]
		public void QuitEndsTheGameAndSavesTheStats()
		{
			Fresh(1024, 768, false);
			// The second game starts from the 5 kills the first saved on exit, so after both runs
			// the file holds 5 kills and 2 deaths.
			Drive(Do(g => Stats.Kills.Value = 5), Click(g => g.MainMenu.Quit.Pos), Fail("Quit on the main menu did not end the game"));
			Drive(Click(StatsButton), Do(g => Stats.Deaths.Value = 2), Click(g => g.MainMenu.StatsMenu.Quit.Pos), Fail("Quit on the stats screen did not end the game"));
			Stats.Load();
			Assert.Equal((5, 2), (Stats.Kills.Value, Stats.Deaths.Value));
		}

		[Fact]
		public void ThePlayerMovesWithTheKeysButNotIntoABoxAndItsShotStopsThere()
		{
			Fresh(1024, 768, false);
			Vector2 start = Vector2.Zero;
			Rectangle box = Rectangle.Empty;
			// The shot must stay between the player's centre and the box's right edge, 288,
			// because it is destroyed inside the box and restarts at the muzzle.
			Action<Driven> shotStopped = g => Assert.InRange(g.Player.Bullet.Pos.X, g.Player.Pos.X, box.Right);
			// Holding d for eight steps at 3 pixels a frame would carry the player well past the
			// box, so the upper bound shows it stopped short of the left edge at 224.
			Drive(Click(g => g.MainMenu.StartGame.Pos), Do(g =>
				{
					Assert.True(g.Playing);
					Assert.Equal(4, g.Targets.Count(t => t.Active));
					start = g.Player.Pos;
					// At 1024 by 768 the player starts at 176, 256, and the box 64 to its right is
					// the first column's upper one: 224, 208, 64 by 96.
					box = Hitbox.StaticMesh.First(b => b.Contains(start.X + 64, start.Y));
				}),
				Hold("d", 8), Do(g => Assert.InRange(g.Player.Pos.X, start.X + 10, box.Left - 16)),
				Click(g => box.Center.ToVector2(), shotStopped, shotStopped, shotStopped, shotStopped),
				Press("Escape"), Do(g => { Assert.False(g.Playing); Screen(g, 0); }));
		}

		[Fact]
		public void ATargetsShotInThePlayerEndsTheRoundAsALoss()
		{
			Fresh(1024, 768, false);
			Drive(Click(g => g.MainMenu.StartGame.Pos), Do(g =>
				{
					// A shot sets off just short of the player, heading at it.
					Projectile shot = g.Targets[0].Bullet;
					shot.Destroy();
					// A new GameTime has zero elapsed time, so this Update only puts the shot in
					// flight there, heading right, without moving it.
					shot.Update(new GameTime(), true, 0, g.Player.Pos - new Vector2(5, 0));
				}),
				Do(g => { Assert.False(g.Playing); Screen(g, 0); }));
			Assert.Equal((1, 1, 0), (Stats.Deaths.Value, Stats.Losses.Value, Stats.Wins.Value));
		}

		[Fact]
		public void HittingEveryTargetCountsTheKillsAndEndsTheRoundAsAWin()
		{
			Fresh(1024, 768, false);
			Action<Driven>[] shots = Enumerable.Range(0, 4).Select(i => (Action<Driven>)(g =>
			{
				// The player's shot sets off just short of the target's middle, heading at it.
				Projectile shot = g.Player.Bullet;
				shot.Destroy();
				// Each shot is its own step, so the round sees the targets go down one at a time
				// and counts the win after the fourth.
				shot.Update(new GameTime(), true, 0, g.Targets[i].Pos + new Vector2(11, 16));
			})).ToArray();
			Drive(Click(g => g.MainMenu.StartGame.Pos), Do(shots[0]), Do(g => { Assert.False(g.Targets[0].Active); Assert.Equal(1, Stats.Kills.Value); Assert.True(g.Playing); }),
				Do(shots[1], shots[2], shots[3]), Do(g => Assert.False(g.Playing)));
			Assert.Equal((4, 1, 0), (Stats.Kills.Value, Stats.Wins.Value, Stats.Losses.Value));
		}

		[Fact]
		public void ATargetSettlesBesideItsCoverAndOnceDownedFiresNoMoreThoughItsShotFliesOn()
		{
			Fresh(1024, 768, false);
			Drive(Do(g =>
			{
				Texture2D square = g.Content.Load<Texture2D>("Target"), dot = g.Content.Load<Texture2D>("Bullet");
				// An elapsed time of exactly gtMulti makes each Update one 60th-of-a-second frame,
				// a speed factor of 1.
				GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(Game1.gtMulti));
				Hitbox.ClearStatic();
				Hitbox.RegisterStatic(new Rectangle(300, 100, 50, 100));

				// Its spot right of the box lies straight along its row.
				Target target = new Target(square, new Vector2(450, 100), new Projectile(dot));
				Player player = new Player(square, new Vector2(176, 256), new Projectile(dot));
				for (int i = 0; i < 60; i++)
				{
					// Cover is reset before each Update, as UpdateRound does, so the target can
					// claim the same spot every frame.
					Cover.Reset();
					target.Update(frame, player);
				}
				// The box's right edge and top: the same first spot Cover.Find gives behind this
				// box in RulesTests.
				Assert.Equal(new Vector2(350, 100), target.Pos);

				// Downed with a clear line to the player while its shot is in flight.
				target = new Target(square, new Vector2(450, 300), new Projectile(dot));
				player = new Player(square, new Vector2(176, 300), new Projectile(dot));
				// The target's shot is already flying left from 600, 300 before the target is
				// downed.
				target.Bullet.Update(frame, true, MathHelper.Pi, new Vector2(600, 300));
				// The player's shot starts in flight at the target, on row 300 with no box between
				// them.
				player.Bullet.Update(frame, true, 0, target.Pos + new Vector2(11, 16));
				target.Update(frame, player);
				RenderTarget2D canvas = new RenderTarget2D(g.GraphicsDevice, 1024, 768);
				SpriteBatch batch = new SpriteBatch(g.GraphicsDevice);
				g.GraphicsDevice.SetRenderTarget(canvas);
				g.GraphicsDevice.Clear(Color.Transparent);
				batch.Begin();
				target.Draw(batch);
				batch.End();
				g.GraphicsDevice.SetRenderTarget(null);
				Color[] pixels = new Color[1024 * 768];
				canvas.GetData(pixels);
				// Something is still drawn for the downed target while its shot is in flight.
				Assert.Contains(pixels, pixel => pixel.A > 0);
				target.Bullet.Destroy();
				target.Update(frame, player);
				Vector2 idle = target.Bullet.Pos;
				target.Update(frame, player);
				// Once its shot is destroyed, the target does not fire again, so the parked shot
				// stays in place across an Update.
				Assert.Equal(idle, target.Bullet.Pos);
			}));
		}
	}
}
