/*
 * Represents a small bullet: a 24-pixel projectile moved by a new PhysicsEngine on each step,
 * animated over two textures, that damages each overlapping battle object at most once. Each
 * Update moves the shot, advances the frame every 0.1 s, checks for hits at the new position, and
 * then decides expiry. When MovementPhysics reports it has stopped, the shot expires and adds an
 * ImpactSprite at its last position to the game state's display sprites. Otherwise it expires five
 * seconds after its first Update.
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
  public class GunShot : IWeaponSprite, IMoveableObject
  {
    private IRawContentManager rawContentManager;
    private GameData gameData;
    public WorldPosition WorldPosition { get; set; }
    public MovementPhysics MovementPhysics { get; set; }
    public bool IsExpired { get; set; }
    private IBattleObject caster;
    private int attack;
    private bool hasDamaged;
    private IList<Texture2D> textures;
    private int frame;
    /// <summary>
    /// 24 pixels, smaller than the 32-pixel square used by EnergyShot and Fire. It is also the draw
    /// size, since GetDrawArea returns the collision area.
    /// </summary>
    private readonly int size = 24;
    private TimeSpan lastFrameUpdateTime;
    private TimeSpan creationTime;
    private TimeSpan lastMoveUpdate;
    /// <summary>
    /// Targets already damaged. A bullet overlapping a target over several Updates hits it only
    /// once, yet can still go on to hit others.
    /// </summary>
    private IList<IBattleObject> damaged;
    private IList<IBattleObject> ignoredObjects;

    public GunShot(IRawContentManager rawContentManager, GameData gameData,
      IBattleObject caster, WorldPosition worldPosition, int attack,
      IList<IBattleObject> ignoredObjects)
    {
      IsExpired = false;
      this.rawContentManager = rawContentManager;
      this.gameData = gameData;
      this.caster = caster;
      WorldPosition = worldPosition.Copy();
      MovementPhysics = new MovementPhysics();
      textures = new List<Texture2D>();
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\gunshot-1"));
      textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\gunshot-2"));
      this.attack = attack;
      frame = 0;
      hasDamaged = false;
      this.ignoredObjects = ignoredObjects;
      if (this.ignoredObjects == null)
      {
        this.ignoredObjects = new List<IBattleObject>();
      }
      damaged = new List<IBattleObject>();
    }

    public Rectangle GetCurrentCollisionArea()
    {
      return this.GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
    }

    public Rectangle GetCollisionAreaAtPosition(int x, int y)
    {
      // Bottom-left anchoring: at (50, 80) the rectangle is (50, 56, 24, 24).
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
      // lastMoveUpdate starts at zero, so the first Update always moves the shot; after that it
      // moves whenever more than a millisecond has passed.
      if ((gameTime.TotalGameTime - this.lastMoveUpdate).TotalSeconds > 0.001)
      {
        WorldMapCell worldMapCell = gameData.GetWorldMapCell(WorldPosition);
        PhysicsEngine physicsEngine = new PhysicsEngine(this, worldMapCell, gameData.GameState);
        // Unlike EnergyShot, the caller's ignore list is added to the engine as well as the
        // caster. Those objects are therefore skipped both in physics and in damage.
        physicsEngine.IgnoreObjects.Add(this.caster);
        if(this.ignoredObjects != null)
        {
          foreach(IBattleObject ignored in this.ignoredObjects)
          {
            physicsEngine.IgnoreObjects.Add(ignored);
          }
        }

        // The engine is rebuilt on every step, so this flag and the ignore list are set again
        // before each Update call.
        physicsEngine.IgnoreAllCollisions = true;
        physicsEngine.Update();
        this.lastMoveUpdate = gameTime.TotalGameTime;
      }
      if ((gameTime.TotalGameTime - this.lastFrameUpdateTime).TotalSeconds > 0.1)
      {
        this.lastFrameUpdateTime = gameTime.TotalGameTime;
        this.frame++;
        if (frame >= textures.Count)
        {
          this.frame = 0;
        }
      }
      DetectHitAndDoDamage();
      // A stop expires the shot and spawns the impact. The five-second timeout expires it without
      // any impact sprite.
      if (this.MovementPhysics.IsMoving() == false)
      {
        this.IsExpired = true;
        ImpactSprite impactSprite = new ImpactSprite(this.rawContentManager, this.WorldPosition);
        this.gameData.GameState.ActiveDisplaySprites.Add(impactSprite);
      }
      else if ((gameTime.TotalGameTime - this.creationTime).TotalSeconds > 5.0)
      {
        this.IsExpired = true;
      }
    }
    
    private void DetectHitAndDoDamage()
    {
      IList<IBattleObject> battleObjects = gameData.GameState.GetBattleObjectsInArea(this.GetCurrentCollisionArea());
      foreach (IBattleObject battleObject in battleObjects)
      {
        if (this.caster != battleObject &&
          this.ignoredObjects.Contains(battleObject) == false && 
          damaged.Contains(battleObject) == false)
        {
          Damager damager = new Damager();
          int damage = damager.Do(this.attack, battleObject);
          if (damage != 0)
          {
            DamageSprite damageSprite = new DamageSprite(this.rawContentManager, battleObject, damage, battleObject.WorldPosition);
            this.gameData.GameState.ActiveDisplaySprites.Add(damageSprite);
          }
          // Recorded even when damage is zero, so a target that took no damage is not tried again.
          damaged.Add(battleObject);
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
