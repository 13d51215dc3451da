/*
 * Moves the player with the bound keys at 3 pixels per 60th of a second and keeps it short of
 * every box. While the left button is held, it aims and fires its one projectile at the mouse.
 * Game1 calls Update once per round frame, before the targets, and calls Draw inside its open
 * sprite batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belvinix
{
    class Player
    {
        private Texture2D texture;
        // Pos is the centre of the player, so that the targets aim at its middle.
        private Vector2 pos, origin;
        private Projectile bullet;

        public Player(Texture2D texture, Vector2 pos, Projectile bullet)
        {
            this.texture = texture;
            this.pos = pos;
            // Half the texture size: Draw subtracts it to centre the sprite on pos, and it sets
            // the muzzle distance and the box clearance.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            this.bullet = bullet;
        }

        public Vector2 Pos
        {
            get { return pos; }
        }

        public Projectile Bullet
        {
            get { return bullet; }
        }

        public void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();
            Vector2 movement = Vector2.Zero;
            if (keys.IsKeyDown(Bindings.Up))
                movement.Y--;
            if (keys.IsKeyDown(Bindings.Down))
                movement.Y++;
            if (keys.IsKeyDown(Bindings.Left))
                movement.X--;
            if (keys.IsKeyDown(Bindings.Right))
                movement.X++;
            // Each pressed key adds one to its axis, and the result is scaled by elapsed ticks
            // over a 60th of a second. At 60 frames a second a held key moves 3 pixels a frame,
            // and at 30 it moves 6; a diagonal moves 3 on each axis.
            movement *= 3 * ((float)gameTime.ElapsedGameTime.Ticks / (float)Game1.gtMulti);

            // Each axis is tried on its own, so the player slides along a box instead of stopping.
            if (Hitbox.Point(pos + new Vector2(movement.X, 0), origin.X + 1) == Vector2.Zero)
                pos.X += movement.X;
            // A zero result means no box lies within half the texture width plus one of the new
            // centre; that width-based clearance is used for both axes.
            if (Hitbox.Point(pos + new Vector2(0, movement.Y), origin.X + 1) == Vector2.Zero)
                pos.Y += movement.Y;

            MouseState mouse = Mouse.GetState();
            Vector2 direction = mouse.Position.ToVector2() - pos;
            float angle = (float)Math.Atan2(direction.Y, direction.X);

            // As with Target, the muzzle point is parked well off-screen while not firing.
            bool fire = mouse.LeftButton == ButtonState.Pressed;
            Vector2 muzzle;
            if (fire)
                muzzle = pos + new Vector2((float)Math.Cos(angle) * origin.X, (float)Math.Sin(angle) * origin.Y);
            else
                muzzle = new Vector2(-500, -100);

            bullet.Update(gameTime, fire, angle, muzzle);

            // A shot that enters a box leaves flight, and while the button stays down the next
            // Update starts it again from the muzzle.
            if (Hitbox.Point(bullet.Pos))
            {
                bullet.Destroy();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, pos - origin, Color.White);
            bullet.Draw(spriteBatch);
        }
    }
}
