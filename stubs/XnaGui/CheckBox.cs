// Stand-in for the XnaGui controls library: a box that a click ticks and unticks.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaGui
{
	public class CheckBox : Control
	{
		Texture2D check;

		public bool Checked;

		public CheckBox(Texture2D box, Texture2D check, Vector2 pos, Vector2 border)
			: base(box, pos, 2, border)
		{
			this.check = check;
			size = new Vector2(check.Width, check.Height) + 2 * border;
		}

		public void Update(ButtonState leftButton)
		{
			if (Clicked(leftButton))
				Checked = !Checked;
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			DrawFrame(spriteBatch, Color.Gray);
			if (Checked)
				spriteBatch.Draw(check, pos + border, Color.White);
		}
	}
}
