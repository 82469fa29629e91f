/*
 * Non-player character placed on a tile of a world map cell. It carries a movement strategy, a
 * plot script and activation and visibility settings. The constructor converts tile coordinates to
 * a bottom-anchored pixel position. It builds movement through the factory and deserializes the
 * plot script from JSON into PlotItem entries. Update follows the same time-throttled pattern as
 * the other characters, but it calls only Act on the movement strategy, never PostMovementAct.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ActionGame.GameArtifacts.Factories;
using ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement;
using ActionGame.GameResources.Manager;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameResources.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.Characters
{
    public class NonPlayerCharacter : ICharacter
    {

        //data retrieved from the gameData object in the constructor
        private GameData gameData;
        public WorldPosition WorldPosition { get; set; }

        public CharacterSet CharacterSet { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public INonPlayerCharacterMovement Movement { get; set; }

        public IList<PlotItem> Plot { get; set; }


        private TimeSpan lastAnimationUpdate;
        private TimeSpan lastMoveUpdate;


        /// <summary>
        /// The parameterless constructor is private and leaves every member unset.
        /// </summary>
        private NonPlayerCharacter()
        {

        }
        public NonPlayerCharacter(NonPlayerCharacterDefinition definition, IGameContentManager gameContentManager, WorldPosition cell, GameData gameData)
        {

            this.gameData = gameData;

            MovementPhysics = new MovementPhysics();


            CharacterSet = gameContentManager.CharacterSetRepository.GetContent(definition.CharacterSetKey).Copy();
            // Tile coordinates become pixels, with Y moved down one tile so the position is the
            // tile's bottom edge. For example, tile (3, 2) with 32-pixel tiles gives (96, 96). Map
            // key and cell coordinates come from cell, and its pixel position is ignored.
            WorldPosition = new WorldPosition
            {
                PositionX = definition.TileX * TileSet.DRAW_WIDTH,
                PositionY = (definition.TileY * TileSet.DRAW_HEIGHT) + TileSet.DRAW_HEIGHT,
                WorldMapKey = cell.WorldMapKey,
                WorldCellX = cell.WorldCellX,
                WorldCellY = cell.WorldCellY
            };

            MovementFactory movementFactory = new MovementFactory(gameData);
            Movement = movementFactory.GetMovement(definition.MovementKey, this);

            // The plot script is JSON for a list of PlotItem. Each element's Type decides which of
            // its optional fields apply.
            Plot = JsonConvert.DeserializeObject<List<PlotItem>>(definition.PlotScriptText);

            // Any integer casts to the enum without checking, so an undefined ActivationKey yields
            // an unnamed Activation value rather than an error.
            ActivationType = (NonPlayerCharacterDefinition.Activation)definition.ActivationKey;
            HideIfVariableTrue = definition.HideIfVariableTrue;
            ShowIfVariableTrue = definition.ShowIfVariableTrue;
        }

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
            // Movement has no null check here, so every NPC needs a movement strategy. Since
            // PostMovementAct is never called, strategies that reverse in that method never
            // reverse for an NPC.
            Movement.Act(gameTime);
            if (checkForMoveCharacter)
            {

                MoveCharacter();
            }

            // Animation runs last, after any physics step in the same call, so the frame reflects
            // the latest movement.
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


            WorldMapCell currentCell = gameData.GetWorldMapCell(WorldPosition);


            //update velocity and acceleration (key strokes should effect velocity and acceleration)
            //update position (velocity should effect position)
            PhysicsEngine physicsEngine = new PhysicsEngine(this, currentCell, gameData.GameState);
            physicsEngine.Update();

        }

        /// <summary>
        /// Activation area is one full tile square directly above the position, wider and taller
        /// than the movement footprint below.
        /// </summary>
        public Rectangle GetActivationCollisionArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            int width = TileSet.DRAW_WIDTH;
            return new Rectangle(x, y - width, width, width);
        }

        public Rectangle GetCurrentCollisionArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            return GetCollisionAreaAtPosition(x, y);
        }

        /// <summary>
        /// The movement footprint is the full tile width and half a tile tall, so with 32-pixel
        /// tiles it is (x, y-16, 32, 16).
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            int width = TileSet.DRAW_WIDTH;
            int newWidth = width * 1;
            int newHeight = (int)(width * .5);
            return new Rectangle(x + (width - newWidth) / 2, y - newHeight, newWidth, newHeight);
        }

        /// <summary>
        /// One tile wide and two tiles tall above the position; the x offset is always zero.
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

        public void Draw(SpriteBatch spriteBatch)
        {
            Rectangle drawRectangle = new Rectangle(WorldPosition.PositionX, WorldPosition.PositionY - CharacterSet.DRAW_HEIGHT, CharacterSet.DRAW_WIDTH, CharacterSet.DRAW_HEIGHT);
            spriteBatch.Draw(CharacterSet.CurrentTexture, drawRectangle, Color.White);
        }



        public NonPlayerCharacterDefinition.Activation ActivationType { get; set; }
        public string HideIfVariableTrue { get; set; }
        public string ShowIfVariableTrue { get; set; }
    }
}
