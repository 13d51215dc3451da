// Stand-in for the XnaGui controls library: a one-line text field.
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaGui
{
	public class TextBox : Control
	{
		SpriteFont font;
		int maxLength;
		bool digitsOnly;
		bool focused;
		Keys[] lastKeys = new Keys[0];

		public string Text = "";

		//The box is wide enough for maxLength characters; digitsOnly turns away every other key.
		public TextBox(Texture2D texture, SpriteFont font, Vector2 pos, int maxLength, int frame, Vector2 border, bool digitsOnly)
			: base(texture, pos, frame, border)
		{
			this.font = font;
			this.maxLength = maxLength;
			this.digitsOnly = digitsOnly;
			size = font.MeasureString(new string('0', maxLength)) + 2 * border + new Vector2(2 * frame);
		}

		//A press on the box gives it focus and one elsewhere takes it away; confirm ends the editing.
		public void Update(ButtonState leftButton, bool confirm)
		{
			Clicked(leftButton);
			if (pressed)
				focused = Over;
			Keys[] keys = Keyboard.GetState().GetPressedKeys();
			if (focused)
				foreach (Keys key in keys.Except(lastKeys))
				{
					if (key == Keys.Back && Text.Length > 0)
						Text = Text.Substring(0, Text.Length - 1);
					char c = Character(key);
					if (c != '\0' && Text.Length < maxLength && (!digitsOnly || char.IsDigit(c)))
						Text += c;
				}
			lastKeys = keys;
			if (confirm)
				focused = false;
		}

		static char Character(Keys key)
		{
			if (key >= Keys.D0 && key <= Keys.D9)
				return (char)('0' + (key - Keys.D0));
			if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
				return (char)('0' + (key - Keys.NumPad0));
			if (key >= Keys.A && key <= Keys.Z)
				return (char)('a' + (key - Keys.A));
			return '\0';
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			DrawFrame(spriteBatch, focused ? Color.Yellow : Color.Gray);
			spriteBatch.DrawString(font, Text, pos + border + new Vector2(frame), Color.White);
		}
	}
}
