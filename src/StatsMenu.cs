/*
 * Shows the kill, death, win and loss counts as text, with three buttons stacked near the bottom
 * of the screen. The button positions come from the resolution height, and callers reach the
 * buttons through the Back, ReturnToMenu and Quit properties. Stats must already be loaded,
 * because Draw reads the static counters on every frame.
 */
using XnaGui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Belvinix
{
    class StatsMenu
    {
        Texture2D buttonTexture;
        SpriteFont font;
        Button quit, returnToMenu, back;

        private string killsLabel, deathsLabel, winsLabel, lossesLabel;
        
        /// <summary>
        /// Calling this again replaces all three buttons, placed 180, 120 and 60 pixels above the
        /// bottom edge; at a height of 720 they sit at y 540, 600 and 660.
        /// </summary>
        public void ResDependentInit()
        {
            back = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 180), "Back", 2, new Vector2(8, 6));
            returnToMenu = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 120), "Return To Menu", 2, new Vector2(8, 6));
            quit = new Button(buttonTexture, font, new Vector2(30, GraphicsSettings.ResolutionHeight - 60), "Quit", 2, new Vector2(8, 6));
        }

        public StatsMenu(Texture2D buttonTexture, SpriteFont font)
        {
            this.buttonTexture = buttonTexture;
            this.font = font;

            // Each label is padded to eight characters, and the counter value is appended straight
            // after it when drawn.
            killsLabel = "Kills:  ";
            deathsLabel = "Deaths: ";
            winsLabel = "Wins:   ";
            lossesLabel = "Losses: ";

            ResDependentInit();
        }

        public Button Back
        {
            get { return back; }
        }
        public Button ReturnToMenu
        {
            get { return returnToMenu; }
        }
        public Button Quit
        {
            get { return quit; }
        }

        public void Update()
        {
            // The left mouse button is sampled once per frame, and that same state is passed to
            // every button.
            ButtonState currentState = Mouse.GetState().LeftButton;

            back.Update(currentState);
            returnToMenu.Update(currentState);
            quit.Update(currentState);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            back.Draw(spriteBatch);
            returnToMenu.Draw(spriteBatch);
            quit.Draw(spriteBatch);

            // The rows sit 50 pixels apart, starting at y 30, and are rebuilt from the live
            // counters on each draw.
            spriteBatch.DrawString(font, killsLabel + Stats.Kills.Value, new Vector2(30, 30), Color.White);
            spriteBatch.DrawString(font, deathsLabel + Stats.Deaths.Value, new Vector2(30, 80), Color.White);
            spriteBatch.DrawString(font, winsLabel + Stats.Wins.Value, new Vector2(30, 130), Color.White);
            spriteBatch.DrawString(font, lossesLabel + Stats.Losses.Value, new Vector2(30, 180), Color.White);
        }

    }
}
