using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belvinix
{
    class Projectile
    {
        private Texture2D texture;
        private Vector2 pos, direction;
        private bool inFlight;
        private const float speed = 10;

        public Projectile(Texture2D texture)
        {
            this.texture = texture;
        }

        public Vector2 Pos
        {
            get { return pos; }
        }

        /// <summary>
        /// Out of flight the projectile waits at origin and sets off from there, towards angle,
        /// when fire is set. In flight it moves until it leaves the screen or is destroyed.
        /// </summary>
        public void Update(GameTime gameTime, bool fire, float angle, Vector2 origin)
        {
            if (!inFlight)
            {
                pos = origin;
                if (fire)
                {
                    inFlight = true;
                    direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                }
            }
            else
            {
                pos += direction * speed * ((float)gameTime.ElapsedGameTime.Ticks / (float)Game1.gtMulti);
                if (pos.X < 0 || pos.Y < 0 || pos.X > GraphicsSettings.ResolutionWidth || pos.Y > GraphicsSettings.ResolutionHeight)
                    inFlight = false;
            }
        }

        public void Destroy()
        {
            inFlight = false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (inFlight)
                spriteBatch.Draw(texture, pos - new Vector2(texture.Width / 2, texture.Height / 2), Color.White);
        }
    }
}
