/*
 * Drives the title menu as a small state machine on screen: 0 shows the Start, Stats, Options and
 * Quit buttons, 1 hands Update and Draw to StatsMenu, and 2 hands them to Options. Clicking Stats
 * or Options moves forward, and the sub-menus' Back and Return To Menu buttons or the bound Back
 * key set it to 0 again. ResDependentInit rebuilds the bottom-anchored Quit button and the
 * sub-menus' buttons, then attaches Return to the new instances.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using XnaGui;

namespace Belvinix
{
	class MainMenu
	{
		Texture2D buttonTexture, checkTexture;
		SpriteFont font;

		Button startGame;
		Button quit;
		Button statsMenuButton;
		Button optionsButton;
		StatsMenu statsMenu;
		Options options;
		int screen;

		//Called whenever the resolution is changed.
		public void ResDependentInit()
		{
			// Anchored 60 pixels above the bottom edge, so it has to be rebuilt whenever the
			// height changes.
			quit = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 60), "Quit", 2, new Vector2(8, 6));
			statsMenu.ResDependentInit();
			// statsMenuButton and optionsButton are not recreated here, so their handlers are added
			// once, in the constructor. The rebuilt sub-menu buttons get fresh handlers.
			statsMenu.ReturnToMenu.Click += new EventHandler(Return);
			statsMenu.Back.Click += new EventHandler(Return);
			options.ResDependentInit();
			options.ReturnToMenu.Click += new EventHandler(Return);
			options.Back.Click += new EventHandler(Return);
		}

		public MainMenu(Texture2D buttonTexture, Texture2D checkTexture, SpriteFont font)
		{
			this.buttonTexture = buttonTexture;
			this.checkTexture = checkTexture;
			this.font = font;
			screen = 0;
			// Both sub-menus must exist before ResDependentInit runs, because it calls into them.
			statsMenu = new StatsMenu(buttonTexture, font);
			options = new Options(buttonTexture, checkTexture, font);

			startGame = new Button(buttonTexture, font, new Vector2(30, 30), "Start", 2, new Vector2(8, 6));
			statsMenuButton = new Button(buttonTexture, font, new Vector2(30, 90), "Stats", 2, new Vector2(8, 6));
			optionsButton = new Button(buttonTexture, font, new Vector2(30, 150), "Options", 2, new Vector2(8, 6));
			statsMenuButton.Click += new EventHandler(OpenStats);
			optionsButton.Click += new EventHandler(OpenOptions);
			ResDependentInit();
		}

		public int Screen { get { return screen; } }
		public Button StartGame { get { return startGame; } }
		public Button OptionsButton { get { return optionsButton; } }
		public Button Quit { get { return quit; } }
		public StatsMenu StatsMenu { get { return statsMenu; } }
		public Options Options { get { return options; } }

		public void OpenStats(object sender, EventArgs e)
		{
			screen = 1;
		}

		public void OpenOptions(object sender, EventArgs e)
		{
			screen = 2;
		}

		public void Return(object sender, EventArgs e)
		{
			screen = 0;
		}

		public void Update()
		{
			switch (screen)
			{
				case 0 :
					// One mouse sample per frame is shared by every button, so they all see the
					// same state.
					ButtonState click = Mouse.GetState().LeftButton;
					startGame.Update(click);
					statsMenuButton.Update(click);
					optionsButton.Update(click);
					quit.Update(click);
					break;
				case 1 :
					statsMenu.Update();
					// Back only counts while Game1.canPressBack is true; clearing it keeps one
					// held press from being handled again on later frames until the flag is set
					// true again.
					if (Keyboard.GetState().IsKeyDown(Bindings.Back) && Game1.canPressBack)
					{
						screen = 0;
						Game1.canPressBack = false;
					}
					break;
				case 2 :
					options.Update();
					if (Keyboard.GetState().IsKeyDown(Bindings.Back) && Game1.canPressBack)
					{
						screen = 0;
						Game1.canPressBack = false;
					}
					break;
			}
		}
		
		public void Draw(SpriteBatch spriteBatch)
		{
			// Branches on the same screen values as Update.
			switch (screen)
			{
				case 0 :
					startGame.Draw(spriteBatch);
					statsMenuButton.Draw(spriteBatch);
					optionsButton.Draw(spriteBatch);
					quit.Draw(spriteBatch);
					break;
				case 1 :
					statsMenu.Draw(spriteBatch);
					break;
				case 2 :
					options.Draw(spriteBatch);
					break;
			}
		}
	}
}
