// Stand-in for the XnaGui controls library: a framed text button.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaGui
{
	public class Button : Control
	{
		SpriteFont font;
		string text;

		public event EventHandler Click;

		//The frame is the given thickness, and border is the space between it and the text.
		public Button(Texture2D texture, SpriteFont font, Vector2 pos, string text, int frame, Vector2 border)
			: base(texture, pos, frame, border)
		{
			this.font = font;
			this.text = text;
			size = font.MeasureString(text) + 2 * border + new Vector2(2 * frame);
		}

		public void Update(ButtonState leftButton)
		{
			if (Clicked(leftButton) && Click != null)
				Click(this, EventArgs.Empty);
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			DrawFrame(spriteBatch, Over ? Color.White : Color.Gray);
			spriteBatch.DrawString(font, text, pos + border + new Vector2(frame), Color.White);
		}
	}
}
