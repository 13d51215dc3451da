/*
 * Shows the options screen: text boxes for resolution width and height, a fullscreen check box,
 * WASD and ESDF binding buttons, and Back, Return To Menu, Quit and Apply buttons. Apply passes
 * the parsed values to GraphicsSettings.SetResolution, and the binding buttons switch the key set
 * held in Bindings. Buttons anchored to the right or bottom edge are rebuilt by ResDependentInit.
 * The text boxes and check box stay at fixed top-left positions and are created once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using XnaGui;

namespace Belvinix
{
	class Options
	{
		Texture2D buttonTexture, checkTexture;

		Button quit;
		Button returnToMenu;
		Button back;
		Button apply;
		Button wasd, esdf;
		string bindingLabel;
		TextBox resX;
		string resXLabel;
		TextBox resY;
		string resYLabel;
		CheckBox fullscreen;
		string fullscreenLabel;
		SpriteFont font;

		//Called whenever the resolution is changed.
		public void ResDependentInit()
		{
			// Stacked 60 pixels apart up from the bottom edge: Quit at height minus 60, Return To
			// Menu at minus 120, Back at minus 180.
			back = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 180), "Back", 2, new Vector2(8, 6));
			returnToMenu = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 120), "Return To Menu", 2, new Vector2(8, 6));
			quit = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 60), "Quit", 2, new Vector2(8, 6));

			apply = new Button(buttonTexture, font, new Vector2(GraphicsSettings.ResolutionWidth - 120, GraphicsSettings.ResolutionHeight - 60), "Apply", 2, new Vector2(8, 6));
			// Each rebuilt button is a new instance and needs its handler attached again; the
			// replaced instances are no longer updated or drawn.
			apply.Click += new EventHandler(Apply_Click);

			wasd = new Button(buttonTexture, font, new Vector2(GraphicsSettings.ResolutionWidth - 120, 30), "WASD", 2, new Vector2(8, 6));
			esdf = new Button(buttonTexture, font, new Vector2(GraphicsSettings.ResolutionWidth - 120, 70), "ESDF", 2, new Vector2(8, 6));

			wasd.Click += new EventHandler(WASD_Click);
			esdf.Click += new EventHandler(ESDF_Click);
		}

		//Initializes menu
		public Options(Texture2D buttonTexture, Texture2D checkTexture, SpriteFont font)
		{
			this.buttonTexture = buttonTexture;
			this.checkTexture = checkTexture;
			this.font = font;
			resXLabel = "Resolution Width:  ";
			resYLabel = "Resolution Height: ";
			fullscreenLabel = "Fullscreen:        ";
			bindingLabel = "Bindings: ";
			// Runs before the text boxes are built; those use only label widths and fixed y
			// values, not the resolution.
			ResDependentInit();
			// Each text box starts at its label's measured width plus the 30-pixel left margin the
			// label is drawn at, so it sits just after the text.
			resX = new TextBox(buttonTexture, font, new Vector2(30 + font.MeasureString(resXLabel).X, 30), 4, 2, new Vector2(8, 6), false);
			resX.Text = GraphicsSettings.ResolutionWidth.ToString();
			resY = new TextBox(buttonTexture, font, new Vector2(30 + font.MeasureString(resYLabel).X, 70), 4, 2, new Vector2(8, 6), false);
			resY.Text = GraphicsSettings.ResolutionHeight.ToString();
			// Its y starts from the fullscreen label's y in Draw, so changing resY's position or
			// the 40-pixel gap moves both together.
			fullscreen = new CheckBox(buttonTexture, checkTexture, new Vector2(30 + font.MeasureString(fullscreenLabel).X, resY.Pos.Y + resY.Border.Y + 40 + font.MeasureString(fullscreenLabel).Y / 2 - 8 - checkTexture.Height), new Vector2(8, 8));
			fullscreen.Checked = GraphicsSettings.Fullscreen;
		}
		
		//Exposed variables
		public Button Back { get { return back; } }
		public Button ReturnToMenu { get { return returnToMenu; } }
		public Button Quit { get { return quit; } }

		//Update the menu.
		public void Update()
		{
			ButtonState click = Mouse.GetState().LeftButton;
			KeyboardState key = Keyboard.GetState();
			// The text boxes also get the Enter key state each frame.
			resX.Update(click, key.IsKeyDown(Keys.Enter));
			resY.Update(click, key.IsKeyDown(Keys.Enter));
			back.Update(click);
			returnToMenu.Update(click);
			quit.Update(click);
			apply.Update(click);
			fullscreen.Update(click);
			
			wasd.Update(click);
			esdf.Update(click);
		}

		//Draw the options and texts.
		public void Draw(SpriteBatch spriteBatch)
		{
			resX.Draw(spriteBatch);
			resY.Draw(spriteBatch);
			back.Draw(spriteBatch);
			returnToMenu.Draw(spriteBatch);
			quit.Draw(spriteBatch);
			apply.Draw(spriteBatch);
			fullscreen.Draw(spriteBatch);

			wasd.Draw(spriteBatch);
			esdf.Draw(spriteBatch);
			
			spriteBatch.DrawString(font, resXLabel, new Vector2(30, resX.Pos.Y + resX.Border.Y), Color.White);
			spriteBatch.DrawString(font, resYLabel, new Vector2(30, resY.Pos.Y + resY.Border.Y), Color.White);
			spriteBatch.DrawString(font, fullscreenLabel, new Vector2(30, resY.Pos.Y + resY.Border.Y + 40), Color.White);
			// The bindings label is right-aligned so it ends where the WASD button starts.
			spriteBatch.DrawString(font, bindingLabel, new Vector2(wasd.Pos.X - font.MeasureString(bindingLabel).X, wasd.Pos.Y + wasd.Border.Y), Color.White);
		}

		//General click events. Applies visuals and settings.
		void Apply_Click(object sender, EventArgs e)
		{
			int width, height;
			// Both fields must parse as integers, otherwise nothing changes and no event is
			// raised; only parsing is checked here, so a value such as 0 reaches SetResolution
			// unchanged.
			if (int.TryParse(resX.Text, out width) && int.TryParse(resY.Text, out height))
				GraphicsSettings.SetResolution(width, height, fullscreen.Checked);
		}

		void WASD_Click(object sender, EventArgs e)
		{
			// Replaces all five bindings at once, with Back set to Escape in both layouts.
			Bindings.LoadWASD();
		}

		void ESDF_Click(object sender, EventArgs e)
		{
			Bindings.LoadESDF();
		}
	}
}
