/*
 * Drives one enemy that drifts leftward, moves toward the point Cover.Find returns, and shoots at
 * the player while Hitbox.Line returns false. Each Update runs in order: a hit test against the
 * player's bullet, goal drift, movement through MoveTo, the aim angle, the muzzle point, and the
 * fire decision used on the next frame. A hit clears the active flag and increments the shared
 * kill counter once. The target's own bullet keeps updating after that.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belvinix
{
    class Target
    {
        private Texture2D texture;
        /// <summary>
        /// goalPos is the point the target drifts toward; its X falls over time and its Y follows
        /// the current position.
        /// </summary>
        private Vector2 pos, goalPos;

        private Vector2 movement;
        private bool active;
        private int longSide;
        private Vector2 targetPos;
        private float bravado;

        private Vector2 origin, offset;
        private float angle;
        private Vector2 direction, offsetDirection;
        private Projectile bullet;
        /// <summary>
        /// This holds the fire decision from the previous Update and selects how this frame's
        /// muzzle point is computed.
        /// </summary>
        private bool fire;

        public Target(Texture2D texture, Vector2 pos, Projectile bullet)
        {
            this.texture = texture;
            this.pos = pos;
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;
            offset = origin;
            goalPos = pos;
            bravado = 0.5f;
            this.bullet = bullet;
            active = true;

            if (texture.Height > texture.Width)
            {
                longSide = texture.Height;
            }
            else
            {
                longSide = texture.Width;
            }
        }

        public Texture2D Texture
        {
            get { return texture; }
        }

        public Vector2 Pos
        {
            get { return pos; }
        }

        public bool Active
        {
            get { return active; }
        }

        public Projectile Bullet
        {
            get { return bullet; }
        }

        /// <summary>
        /// Computes the movement of the Target from its current position towards its final position
        /// </summary>
        /// <param name="final">The final position</param>
        /// <param name="speed">The speed at which the target moves</param>
        public bool MoveTo(Vector2 final, int speed)
        {
            // pos is truncated to whole pixels before it is compared with final.
            if ((int)pos.X == final.X && (int)pos.Y == final.Y)
                return true;

            movement.X = final.X - pos.X;
            movement.Y = final.Y - pos.Y;

            // Any step but a zero one is normalized, so its length is one before speed scales it.
            if (movement.Y != 0 || movement.X != 0)
                movement = Vector2.Normalize(movement);

            // The probe is the sprite's center one unit ahead, with a radius one pixel wider than
            // half the width.
            Vector2 wall = Hitbox.Point(pos + movement + new Vector2(texture.Width / 2, texture.Height / 2), (texture.Width / 2) + 1);

            // A component heading into a wall is replaced by a tenth of the other component,
            // pointing away; for example, step (0.8, 0.6) against a wall with negative X becomes
            // (-0.06, 0.6), which is renormalized to about (-0.0995, 0.995) and then doubled at
            // speed 2.
            if (wall.X < 0 && movement.X > 0)
                movement.X = -Math.Abs(movement.Y / 10);
            if (wall.X > 0 && movement.X < 0)
                movement.X = Math.Abs(movement.Y / 10);
            if (wall.Y < 0 && movement.Y > 0)
                movement.Y = -Math.Abs(movement.X / 10);
            if (wall.Y > 0 && movement.Y < 0)
                movement.Y = Math.Abs(movement.X / 10);

            // With only one nonzero axis the step is not renormalized, so a head-on block along
            // one axis, such as (1, 0), ends as a zero step.
            if (movement.Y != 0 && movement.X != 0)
                movement = Vector2.Normalize(movement);

            movement *= speed;
            return false;
        }

        public void Update(GameTime gameTime, Player player)
        {
            if (active)
            {
                // The bullet's position must lie strictly inside the sprite's rectangle, measured
                // from its top-left pos.
                if (player.Bullet.Pos.X > pos.X && player.Bullet.Pos.X < pos.X + texture.Width &&
                    player.Bullet.Pos.Y > pos.Y && player.Bullet.Pos.Y < pos.Y + texture.Height)
                {
                    active = false;
                    fire = false;

                    Stats.Kills.Value++;
                }

                // Both this drift and the step below are multiplied by elapsed ticks over
                // Game1.gtMulti, so the distance covered follows elapsed time rather than frame
                // count.
                goalPos.X -= bravado * ((float)gameTime.ElapsedGameTime.Ticks / (float)Game1.gtMulti);
                goalPos.Y = pos.Y;
                targetPos = Cover.Find(player.Pos, goalPos, new Vector2(texture.Width * 1.2f, texture.Height * 1.2f));

                if (!MoveTo(targetPos, 2))
                    pos += movement * ((float)gameTime.ElapsedGameTime.Ticks / (float)Game1.gtMulti);

                direction = player.Pos - pos;
                angle = (float)Math.Atan2(direction.Y, direction.X);

                if (!fire)
                    offsetDirection = new Vector2(-500, -100);
                else
                {
                    // The muzzle lies on an ellipse whose radii are half the texture's width and
                    // height, measured from the top-left pos; a 64 by 32 texture aimed at angle 0
                    // puts it at pos plus (32, 0).
                    offsetDirection.X = (float)Math.Cos(angle) * offset.X;
                    offsetDirection.Y = (float)Math.Sin(angle) * offset.Y;
                    offsetDirection += pos;
                }

                // Fire is set only while the target stands and the line to the player is clear; it
                // takes effect on the next frame's muzzle calculation.
                if (!active || Hitbox.Line(pos, player.Pos))
                    fire = false;
                else
                    fire = true;
            }

            // This runs for inactive targets too, so a bullet already fired keeps moving.
            bullet.Update(gameTime, fire, angle, offsetDirection);

            if (Hitbox.Point(bullet.Pos))
            {
                bullet.Destroy();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Inactive targets are not drawn, but their bullet is while a shot is in flight.
            if (active)
            {
                spriteBatch.Draw(texture, pos, Color.White);
            }
            bullet.Draw(spriteBatch);
        }
    }
}
