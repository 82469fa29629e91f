/*
 * Represents a stationary blast of caller-chosen square size that animates four textures and deals
 * its attack once. Update records its start time and cycles frames every 0.125 s. Until something
 * has been hit, it calls DetectHitAndDoDamage, which damages every overlapping battle object not
 * in the ignore list and adds a DamageSprite for non-zero damage. After half a second of game time
 * the blast marks itself expired. MovementPhysics is created, but Update never runs physics, so
 * the blast stays where it was placed.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameArtifacts.Operators.Characters;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
  public class Explosion : IWeaponSprite, IMoveableObject
  {
    private IRawContentManager rawContentManager;
    private GameData gameData;
    public WorldPosition WorldPosition { get; set; }
    public MovementPhysics MovementPhysics { get; set; }
    public bool IsExpired { get; set; }
    private int attack;
    private bool hasDamaged;
    private IList<Texture2D> textures;
    private int frame;
    /// <summary>
    /// Side length of the square area, used for both hit detection and drawing. Unlike the other
    /// weapon sprites, the caller supplies it.
    /// </summary>
    private int size;
    private TimeSpan lastFrameUpdateTime;
    private TimeSpan creationTime;
    private IList<IBattleObject> ignoredObjects;

    public Explosion(IRawContentManager rawContentManager, GameData gameData,
        WorldPosition worldPosition, int attack, int size,
        IList<IBattleObject> ignoredObjects)
    {
      IsExpired = false;
      this.rawContentManager = rawContentManager;
      this.gameData = gameData;
      // The blast never moves, so this copied position fixes the area it affects for its whole
      // life.
      WorldPosition = worldPosition.Copy();
      this.attack = attack;
      MovementPhysics = new MovementPhysics();
      textures = new List<Texture2D>();
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\explosion-sprite-1"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\explosion-sprite-2"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\explosion-sprite-3"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\explosion-sprite-4"));
      this.size = size;
      frame = 0;
      hasDamaged = false;
      this.ignoredObjects = ignoredObjects;
      // A null ignore list becomes an empty one, so the Contains check in DetectHitAndDoDamage
      // needs no null guard.
      if (this.ignoredObjects == null)
      {
        this.ignoredObjects = new List<IBattleObject>();
      }
    }

    public Rectangle GetCurrentCollisionArea()
    {
      return this.GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
    }

    public Rectangle GetCollisionAreaAtPosition(int x, int y)
    {
      // Uses the same bottom-left anchoring as the other weapon sprites. Size 64 at (10, 100)
      // gives (10, 36, 64, 64).
      return new Rectangle(x, y - this.size, this.size, this.size);
    }

    public Rectangle GetDrawArea()
    {
      return this.GetCurrentCollisionArea();
    }

    public void Update(GameTime gameTime)
    {
      if (this.creationTime == TimeSpan.Zero)
      {
        this.creationTime = gameTime.TotalGameTime;
      }
      if (this.lastFrameUpdateTime == TimeSpan.Zero)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
      }
      // At 0.125 s per frame, the four textures roughly span the 0.5 s lifetime. The frame wrap
      // and the lifetime check are independent of each other.
      if ((gameTime.TotalGameTime - this.lastFrameUpdateTime).TotalSeconds > 0.125)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
        this.frame++;
        if (frame >= textures.Count)
        {
          this.frame = 0;
        }
      }
      // Once any object has been hit, the blast stops checking, so targets that walk in later take
      // no damage. If nothing is hit, the check repeats on each Update until expiry.
      if (hasDamaged == false)
      {
        DetectHitAndDoDamage();
      }
      if ((gameTime.TotalGameTime - this.creationTime).TotalSeconds > 0.5)
      {
        this.IsExpired = true;
      }
    }

    private void DetectHitAndDoDamage()
    {
      IList<IBattleObject> battleObjects = gameData.GameState.GetBattleObjectsInArea(this.GetCurrentCollisionArea());
      foreach (IBattleObject battleObject in battleObjects)
      {
        // There is no caster check here. Only the ignore list spares objects, so callers must put
        // anything to protect in it.
        if (this.ignoredObjects.Contains(battleObject) == false)
        {
          Damager damager = new Damager();
          int damage = damager.Do(this.attack, battleObject);
          if (damage != 0)
          {
            DamageSprite damageSprite = new DamageSprite(this.rawContentManager, battleObject, damage, battleObject.WorldPosition);
            this.gameData.GameState.ActiveDisplaySprites.Add(damageSprite);
          }
          // The flag is set inside the loop, but the loop keeps going, so every object overlapping
          // in that same pass is damaged. A hit counts even when Damager returns zero.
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
