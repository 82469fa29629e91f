/*
 * Represents a short melee strike: a fixed 32-pixel square at the given position that animates
 * five textures and deals its attack once. Update records its start time and advances frames every
 * 0.1 s. Until something is hit, it checks the area for battle objects other than the caster. It
 * marks itself expired after half a second. It takes no ignore list and never runs physics, so it
 * stays where it was created.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators.Characters;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
  public class Punch : IWeaponSprite, IMoveableObject
  {
    private IRawContentManager rawContentManager;
    private GameData gameData;
    public WorldPosition WorldPosition { get; set; }
    public MovementPhysics MovementPhysics { get; set; }
    public bool IsExpired { get; set; }
    private IBattleObject caster;
    private IList<Texture2D> textures;
    private int frame;
    /// <summary>
    /// Public, unlike the private size fields of the other weapon sprites, so other code can read
    /// the punch's side length.
    /// </summary>
    public readonly int SIZE = 32;
    private int attack;
    private TimeSpan lastFrameUpdateTime;
    private bool hasDamaged;
    private TimeSpan creationTime;

    public Punch(IRawContentManager rawContentManager, GameData gameData, IBattleObject caster, WorldPosition worldPosition, int attack)
    {
      IsExpired = false;
      this.rawContentManager = rawContentManager;
      this.gameData = gameData;
      this.attack = attack;
      this.caster = caster;
      WorldPosition = worldPosition.Copy();
      MovementPhysics = new MovementPhysics();
      textures = new List<Texture2D>();
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\punch-sprite-1"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\punch-sprite-2"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\punch-sprite-3"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\punch-sprite-4"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\punch-sprite-5"));
      frame = 0;
      hasDamaged = false;
    }

    public Rectangle GetCurrentCollisionArea()
    {
      return this.GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
    }

    public Rectangle GetCollisionAreaAtPosition(int x, int y)
    {
      // Bottom-left anchoring: at (40, 100) the area is (40, 68, 32, 32).
      return new Rectangle(x, y - this.SIZE, this.SIZE, this.SIZE);
    }

    public Rectangle GetDrawArea()
    {
      return this.GetCurrentCollisionArea();
    }

    public void Update(GameTime gameTime)
    {
      if(this.creationTime == TimeSpan.Zero)
      {
        this.creationTime = gameTime.TotalGameTime;
      }
      if(this.lastFrameUpdateTime == TimeSpan.Zero)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
      }
      // Uses >= rather than >, so a frame exactly 0.1 s old advances. Five frames at 0.1 s each
      // fill the 0.5 s lifetime.
      if((gameTime.TotalGameTime - this.lastFrameUpdateTime).TotalSeconds >= 0.1)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
        this.frame++;
        if(this.frame >= textures.Count)
        {
          frame = 0;
        }
      }
      // Checking stops after the first Update that hits anything, so a target stepping in later is
      // not punched.
      if (this.hasDamaged == false)
      {
        this.DetectHitAndDoDamage();
      }
      // Inclusive 0.5 s lifetime, measured from the first Update.
      if ((gameTime.TotalGameTime - this.creationTime).TotalSeconds >= 0.5)
      {
        this.IsExpired = true;
      }
    }
    private void DetectHitAndDoDamage()
    {
      IList<IBattleObject> battleObjects = gameData.GameState.GetBattleObjectsInArea(this.GetCurrentCollisionArea());
      foreach (IBattleObject battleObject in battleObjects)
      {
        // Only the caster is excluded. Every other object overlapping in the same pass is damaged,
        // and the hit counts even when Damager returns zero.
        if(this.caster != battleObject)
        {
          Damager damager = new Damager();
          int damage = damager.Do(this.attack, battleObject);
          if(damage != 0)
          {
            DamageSprite damageSprite = new DamageSprite(this.rawContentManager, battleObject, damage, battleObject.WorldPosition);
            this.gameData.GameState.ActiveDisplaySprites.Add(damageSprite);
          }
          this.hasDamaged = true;
        }
      }
    }
    public void Draw(SpriteBatch spriteBatch)
    {
      Rectangle rectangle = this.GetDrawArea();
      spriteBatch.Draw(textures[frame], rectangle, Color.White);
    }
  }
}
