// Stand-in for the XnaGui controls library: the frame, the hit area and the click that the
// controls below share.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaGui
{
	public abstract class Control
	{
		protected Texture2D texture;
		protected Vector2 pos, border, size;
		protected int frame;
		// Set on the Update in which the left button went down.
		protected bool pressed;
		ButtonState last = ButtonState.Released;
		bool pressedOver;

		protected Control(Texture2D texture, Vector2 pos, int frame, Vector2 border)
		{
			this.texture = texture;
			this.pos = pos;
			this.frame = frame;
			this.border = border;
		}

		public Vector2 Pos { get { return pos; } }
		public Vector2 Border { get { return border; } }

		protected bool Over
		{
			get { return new Rectangle(pos.ToPoint(), size.ToPoint()).Contains(Mouse.GetState().Position); }
		}

		//True once when the left button is pressed and released over the control.
		protected bool Clicked(ButtonState leftButton)
		{
			pressed = leftButton == ButtonState.Pressed && last == ButtonState.Released;
			bool released = leftButton == ButtonState.Released && last == ButtonState.Pressed;
			last = leftButton;
			if (pressed)
				pressedOver = Over;
			return released && pressedOver && Over;
		}

		//Draws the frame in the given colour around a dark inside.
		protected void DrawFrame(SpriteBatch spriteBatch, Color color)
		{
			Rectangle bounds = new Rectangle(pos.ToPoint(), size.ToPoint());
			spriteBatch.Draw(texture, bounds, color);
			bounds.Inflate(-frame, -frame);
			spriteBatch.Draw(texture, bounds, Color.Black);
		}
	}
}
