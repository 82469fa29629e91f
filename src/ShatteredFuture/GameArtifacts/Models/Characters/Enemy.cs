/*
 * Enemy character that owns its sprite, position, physics, stats, a movement strategy, an attack
 * strategy and an inventory, all built from an EnemyDefinition. Update runs on every frame but
 * throttles work by game time. The movement strategy's Act runs every call, physics at most every
 * 0.01 s, then PostMovementAct and the attack, and animation at most every 0.1 s. Collision,
 * damage and draw rectangles are all measured from WorldPosition, treated as the bottom-left
 * corner, and sized from the tile width.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ActionGame.GameArtifacts.Factories;
using ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement;
using ActionGame.GameResources.Manager;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameResources.Models;
using ActionGame.GameArtifacts.Intelligence.EnemyAttack;
using ActionGame.GameArtifacts.Models.Items;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.Characters
{
    public class Enemy : IBattleObject
    {


        //data retrieved from the gameData object in the constructor
        private GameData gameData;

        public CharacterSet CharacterSet { get; set; }
        public WorldPosition WorldPosition { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public CharacterStats CharacterStats { get; set; }

        public INonPlayerCharacterMovement Movement { get; set; }
        public IEnemyAttack Attack { get; set; }

        public IList<ItemContainer> Inventory { get; set; }
        public string VariableToSetTrueUponDeath { get; set; }
        public string HideIfVariableTrue { get; set; }

        /// <summary>
        /// Both timestamps start at zero, so the throttled steps first fire once total game time
        /// exceeds their interval.
        /// </summary>
        private TimeSpan lastAnimationUpdate;
        private TimeSpan lastMoveUpdate;

        public Enemy(EnemyDefinition definition, IGameContentManager gameContentManager, WorldPosition cell,GameData gameData)
        {

            this.gameData = gameData;

            MovementPhysics = new MovementPhysics();


            CharacterSet = gameContentManager.CharacterSetRepository.GetContent(definition.CharacterSetKey).Copy();
            WorldPosition = cell.Copy();

            MovementFactory movementFactory = new MovementFactory(gameData);
            // The factories receive this enemy while it is still being built: CharacterSet,
            // WorldPosition and MovementPhysics are already set, but CharacterStats and Inventory
            // are not assigned until later in this constructor.
            Movement = movementFactory.GetMovement(definition.MovementKey, this);

            EnemyAttackFactory enemyAttackFactory = new EnemyAttackFactory(gameData.RawContentManager,gameData);
            Attack = enemyAttackFactory.GetAttack(definition.AttackKey, this,definition.AttackSpeed);

            VariableToSetTrueUponDeath = definition.VariableToSetTrueUponDeath;

            HideIfVariableTrue = definition.HideIfVariableTrue;

            // Health and MaximumHealth both take definition.Health, so every enemy starts at full
            // health.
            CharacterStats = new CharacterStats { Health = definition.Health, MaximumHealth = definition.Health, Attack = definition.Attack, Defence = definition.Defence };

            // The definition's list is assigned by reference, so additions or removals through
            // Inventory also show through the definition.
            Inventory = definition.Inventory;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // WorldPosition.PositionY is the bottom edge of the sprite: the rectangle's top is
            // PositionY minus DRAW_HEIGHT.
            Rectangle drawRectangle = new Rectangle(WorldPosition.PositionX, WorldPosition.PositionY - CharacterSet.DRAW_HEIGHT, CharacterSet.DRAW_WIDTH, CharacterSet.DRAW_HEIGHT);
            spriteBatch.Draw(CharacterSet.CurrentTexture, drawRectangle, Color.White);
        }
        /// <summary>
        /// Footprint for movement collisions: a strip seven-eighths of a tile wide and half a tile
        /// tall, centred horizontally and sitting on y. With a 32-pixel tile this gives (x+2, y-16,
        /// 28, 16).
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            int width = TileSet.DRAW_WIDTH;
            int newWidth = (int)(width * .875);
            int newHeight = (int)(width * .5);
            return new Rectangle(x + (width - newWidth) / 2, y - newHeight, newWidth, newHeight);
        }

        public Rectangle GetCurrentCollisionArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            return GetCollisionAreaAtPosition(x, y);
        }
        /// <summary>
        /// A full tile square directly above the position. The centring offset is zero because the
        /// width equals the tile width.
        /// </summary>
        public Rectangle GetDamageCollisionArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            int width = TileSet.DRAW_WIDTH;
            int newWidth = width * 1;
            int newHeight = width * 1;
            return new Rectangle(x + (width - newWidth) / 2, y - newHeight, newWidth, newHeight);
        }

        /// <summary>
        /// One tile wide and two tiles tall, rising from the position. The x offset always works
        /// out to zero here.
        /// </summary>
        public Rectangle GetDrawArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            int width = TileSet.DRAW_WIDTH;
            int newWidth = width * 1;
            int newHeight = width * 2;
            return new Rectangle(x + (width - newWidth), y - newHeight, newWidth, newHeight);
        }

        /// <summary>
        /// The order of steps matters. PostMovementAct runs after MoveCharacter so strategies such
        /// as strafing can see the velocity that physics just produced. Movement and Attack may be
        /// null, and each step is skipped when they are.
        /// </summary>
        public void Update(GameTime gameTime)
        {

            bool checkForAnimationUpdate = false;
            bool checkForMoveCharacter = false;
            if ((gameTime.TotalGameTime - lastAnimationUpdate).TotalSeconds > .10d)
            {
                checkForAnimationUpdate = true;
                lastAnimationUpdate = gameTime.TotalGameTime;
            }
            if ((gameTime.TotalGameTime - lastMoveUpdate).TotalSeconds > .010d)
            {
                checkForMoveCharacter = true;
                lastMoveUpdate = gameTime.TotalGameTime;
            }

            //update movement
            if (Movement != null)
            {
                Movement.Act(gameTime);
            }
            if (checkForMoveCharacter)
            {

                MoveCharacter();
            }
            if (Movement != null)
            {
                Movement.PostMovementAct(gameTime);
            }

            // attack operations
            if (Attack != null)
            {
                Attack.Act(gameTime);
            }


            if (checkForAnimationUpdate)
            {
                UpdateAnimation();
            }
        }
        private void UpdateAnimation()
        {
            CharacterSetAnimator anim = new CharacterSetAnimator(this);
            anim.Update();
        }


        private void MoveCharacter()
        {


            // The cell is looked up from the current position on every physics step, so physics
            // always works against the cell the enemy occupies now.
            WorldMapCell currentCell = gameData.GetWorldMapCell(WorldPosition);


            //update velocity and acceleration (key strokes should effect velocity and acceleration)
            //update position (velocity should effect position)
            PhysicsEngine physicsEngine = new PhysicsEngine(this, currentCell, gameData.GameState);
            physicsEngine.Update();

        }

    }
}
