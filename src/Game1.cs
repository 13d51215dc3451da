using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belvinix
{
	/// <summary>
	/// Joins the menus and the round. The main menu runs until Start is clicked, and a round runs
	/// until it is won, lost or left with the Back key.
	/// </summary>
	class Game1 : Game
	{
		//Ticks in one frame at 60 frames a second, so that speeds are given per frame.
		public static long gtMulti = TimeSpan.TicksPerSecond / 60;
		//Cleared by whoever takes the Back key, and set again once it is released.
		public static bool canPressBack = true;

		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		MainMenu mainMenu;
		Texture2D playerTexture, targetTexture, bulletTexture, coverTexture;
		Player player;
		Target[] targets;
		bool playing;

		public Game1()
		{
			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			IsMouseVisible = true;

			GraphicsSettings.Load();
			Bindings.Load();
			Stats.Load();
			SetWindow();
		}

		public MainMenu MainMenu { get { return mainMenu; } }
		public bool Playing { get { return playing; } }
		public Player Player { get { return player; } }
		public Target[] Targets { get { return targets; } }

		void SetWindow()
		{
			graphics.PreferredBackBufferWidth = GraphicsSettings.ResolutionWidth;
			graphics.PreferredBackBufferHeight = GraphicsSettings.ResolutionHeight;
			graphics.IsFullScreen = GraphicsSettings.Fullscreen;
		}

		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);
			playerTexture = Content.Load<Texture2D>("Player");
			targetTexture = Content.Load<Texture2D>("Target");
			bulletTexture = Content.Load<Texture2D>("Bullet");
			coverTexture = Content.Load<Texture2D>("Cover");

			mainMenu = new MainMenu(Content.Load<Texture2D>("Button"), Content.Load<Texture2D>("Check"), Content.Load<SpriteFont>("Font"));
			mainMenu.StartGame.Click += new EventHandler(StartRound);
			JoinQuit();
			GraphicsSettings.ResolutionChanged += new EventHandler(ResolutionChanged);
		}

		//The Quit buttons are made anew by MainMenu.ResDependentInit, so they are joined after each call.
		void JoinQuit()
		{
			mainMenu.Quit.Click += new EventHandler(Quit);
			mainMenu.StatsMenu.Quit.Click += new EventHandler(Quit);
			mainMenu.Options.Quit.Click += new EventHandler(Quit);
		}

		void Quit(object sender, EventArgs e)
		{
			Exit();
		}

		void ResolutionChanged(object sender, EventArgs e)
		{
			SetWindow();
			graphics.ApplyChanges();
			mainMenu.ResDependentInit();
			JoinQuit();
		}

		protected override void OnExiting(object sender, ExitingEventArgs args)
		{
			GraphicsSettings.Save();
			Bindings.Save();
			Stats.Save();
			base.OnExiting(sender, args);
		}

		void StartRound(object sender, EventArgs e)
		{
			int width = GraphicsSettings.ResolutionWidth, height = GraphicsSettings.ResolutionHeight;
			Hitbox.ClearStatic();
			for (int column = 1; column <= 3; column++)
				for (int row = 1; row <= 2; row++)
					Hitbox.RegisterStatic(new Rectangle(width * column / 4 - 32, height * row / 3 - 48, 64, 96));
			Cover.Reset();

			// The player starts behind the first box, out of the targets' line of fire.
			player = new Player(playerTexture, new Vector2(width / 4 - 80, height / 3), new Projectile(bulletTexture));
			targets = new Target[4];
			for (int i = 0; i < targets.Length; i++)
			{
				Vector2 pos = new Vector2(width - 100 + RNG.Run(60), RNG.Run(250) * (height - targetTexture.Height) / 250);
				targets[i] = new Target(targetTexture, pos, new Projectile(bulletTexture));
			}
			playing = true;
		}

		void UpdateRound(GameTime gameTime)
		{
			// Cover hands out each spot once per Reset, so it is reset before the targets choose.
			Cover.Reset();
			player.Update(gameTime);
			bool hit = false, anyActive = false;
			foreach (Target target in targets)
			{
				target.Update(gameTime, player);
				// The same strict test Target uses for the player's bullet, around the player's centre.
				Vector2 shot = target.Bullet.Pos - player.Pos;
				if (Math.Abs(shot.X) < playerTexture.Width / 2 && Math.Abs(shot.Y) < playerTexture.Height / 2)
					hit = true;
				if (target.Active)
					anyActive = true;
			}

			if (hit)
			{
				Stats.Deaths.Value++;
				Stats.Losses.Value++;
				playing = false;
			}
			else if (!anyActive)
			{
				Stats.Wins.Value++;
				playing = false;
			}
			else if (Keyboard.GetState().IsKeyDown(Bindings.Back) && canPressBack)
			{
				playing = false;
				canPressBack = false;
			}
		}

		protected override void Update(GameTime gameTime)
		{
			if (Keyboard.GetState().IsKeyUp(Bindings.Back))
				canPressBack = true;
			if (playing)
				UpdateRound(gameTime);
			else
				mainMenu.Update();
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);
			spriteBatch.Begin();
			if (playing)
			{
				foreach (Rectangle box in Hitbox.StaticMesh)
					spriteBatch.Draw(coverTexture, box, Color.White);
				player.Draw(spriteBatch);
				foreach (Target target in targets)
					target.Draw(spriteBatch);
			}
			else
				mainMenu.Draw(spriteBatch);
			spriteBatch.End();
			base.Draw(gameTime);
		}
	}
}
