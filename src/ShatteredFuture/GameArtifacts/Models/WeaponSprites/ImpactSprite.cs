/*
 * Plays a one-shot, six-texture impact animation at a fixed position, then expires; EnergyShot and
 * GunShot add one when they stop moving. It holds no game data, caster or attack, and its Update
 * only advances the frame clock. Each frame lasts just over 0.05 s, and IsExpired is set once the
 * frame index runs past the last texture.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
  public class ImpactSprite : IWeaponSprite, IMoveableObject
  {
    private IRawContentManager rawContentManager;
    public WorldPosition WorldPosition { get; set; }
    public MovementPhysics MovementPhysics { get; set; }
    public bool IsExpired { get; set; }
    private IList<Texture2D> textures;
    private int frame;
    private readonly int size = 32;
    /// <summary>
    /// Zero means the animation has not started. The first Update sets it, so the first frame
    /// change comes at least 0.05 s later.
    /// </summary>
    private TimeSpan lastFrameUpdateTime;

    public ImpactSprite(IRawContentManager rawContentManager, WorldPosition worldPosition)
    {
      IsExpired = false;
      this.rawContentManager = rawContentManager;
      WorldPosition = worldPosition.Copy();
      MovementPhysics = new MovementPhysics();
      textures = new List<Texture2D>();
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\impact-1"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\impact-2"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\impact-3"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\impact-4"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\impact-5"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\impact-6"));
      frame = 0;
    }

    public Rectangle GetCurrentCollisionArea()
    {
      return this.GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
    }

    public Rectangle GetCollisionAreaAtPosition(int x, int y)
    {
      // A 32-pixel square with the position as its bottom-left corner. For (0, 32) it is (0, 0,
      // 32, 32).
      return new Rectangle(x, y - this.size, this.size, this.size);
    }

    public Rectangle GetDrawArea()
    {
      return this.GetCurrentCollisionArea();
    }

    public void Update(GameTime gameTime)
    {
      if(this.lastFrameUpdateTime == TimeSpan.Zero)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
      }
      // Advances one frame each time more than 0.05 s of game time has passed. With six textures
      // the animation lasts roughly 0.3 s after the first Update. Unlike the looping sprites, the
      // frame is not wrapped.
      if((gameTime.TotalGameTime - this.lastFrameUpdateTime).TotalSeconds > 0.05)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
        this.frame++;
      }
      // Expiry is tied to running out of textures. When frame reaches 6, which is textures.Count,
      // IsExpired is set in that same Update.
      if(this.frame >= textures.Count)
      {
        this.IsExpired = true;
      }
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      Rectangle rectangle = this.GetDrawArea();
      spriteBatch.Draw(textures[frame], rectangle, Color.White);
    }
  }
}
