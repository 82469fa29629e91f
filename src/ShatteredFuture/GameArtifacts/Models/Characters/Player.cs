/*
 * Player character: movement, animation, and transport between map cells and through doors. Only
 * Inventory and gameData are set by the constructor, so CharacterSet, WorldPosition,
 * MovementPhysics and CharacterStats must be assigned before Update or Draw. Update animates at
 * most every 0.1 s and moves at most every 0.001 s. After each move it checks two exits in order:
 * walking off a cell edge into a neighbouring cell, then touching an active door. Each transport
 * is followed by activating the destination cell.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameResources.Models;

namespace ActionGame.GameArtifacts.Models.Characters
{
    public class Player : IBattleObject
    {

        public CharacterSet CharacterSet { get; set; }
        public WorldPosition WorldPosition { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public CharacterStats CharacterStats { get; set; }

        public Inventory Inventory { get; private set; }

        //data retrieved from the gameData object in the constructor
        private GameData gameData;

        private TimeSpan lastAnimationUpdate;
        private TimeSpan lastMoveUpdate;

        /// <summary>
        /// The other public properties stay null until set from outside.
        /// </summary>
        public Player(GameData gameData)
        {
            Inventory = new Inventory();
            this.gameData = gameData;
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
            // The move threshold is ten times shorter than the NPCs' 0.01 s, so the player's
            // physics can step almost every frame.
            if ((gameTime.TotalGameTime - lastMoveUpdate).TotalSeconds > .001d)
            {
                checkForMoveCharacter = true;
                lastMoveUpdate = gameTime.TotalGameTime;
            }
            // Unlike the other characters, animation is updated before the move in the same call.
            if (checkForAnimationUpdate)
            {
                UpdateAnimation();
            }
            // Edge transport is checked before door transport. If both fire in one step, the door
            // check runs against the position the edge transport produced.
            if (checkForMoveCharacter)
            {
                MovePlayer();
                CheckForCellTransport();
                CheckForDoorTransport();
            }
        }
        private void UpdateAnimation()
        {
            CharacterSetAnimator anim = new CharacterSetAnimator(this);
            anim.Update();
        }


        private void MovePlayer()
        {


            WorldMapCell currentCell = gameData.GetWorldMapCell(WorldPosition);


            //update velocity and acceleration (key strokes should effect velocity and acceleration)
            //update position (velocity should effect position)
            PhysicsEngine physicsEngine = new PhysicsEngine(this, currentCell, gameData.GameState);
            physicsEngine.Update();

        }

        /// <summary>
        /// Codes for location: 0 is inside, 1 top, 2 bottom, 3 left, 4 right. A transport needs the
        /// player near that edge and moving outward across it.
        /// </summary>
        private void CheckForCellTransport()
        {
            int location = 0;

            // xMax is one tile short of the cell's pixel width, the last column a bottom-left
            // anchored sprite can occupy. yMax is the full pixel height, since Y marks the
            // sprite's bottom. If the maximums were 20 tiles of 32 pixels, xMax would be 608 and
            // yMax 640.
            int xMax = (gameData.GetWorldMapCell(WorldPosition).GetMaxTileX() * TileSet.DRAW_WIDTH) - TileSet.DRAW_WIDTH;
            int yMax = (gameData.GetWorldMapCell(WorldPosition).GetMaxTileY() * TileSet.DRAW_HEIGHT);


            bool isCellBoundaryAtEdgeOfCell = false;
            bool canTransport = false;

            WorldPosition transportedPosition = new WorldPosition();


            // Edges are tested with a 4-pixel margin in the order left, top, right, bottom. At a
            // corner only the first match counts, so a player near the top-left who moves up but
            // not left does not leave through the top.
            if (WorldPosition.PositionX <= (0 + 4))
            {
                location = 3;
            }
            else if (WorldPosition.PositionY <= (0 + 4))
            {
                location = 1;
            }
            else if (WorldPosition.PositionX >= (xMax - 4))
            {
                location = 4;
            }
            else if (WorldPosition.PositionY >= (yMax - 4))
            {
                location = 2;
            }


            if (location != 0)
            {
                // The outward-velocity test also stops an immediate bounce back. After arriving on
                // the opposite edge, the player is moving away from it, so that edge's condition
                // fails.
                if (location == 1 && MovementPhysics.VelocityY < 0)
                {
                    transportedPosition.WorldMapKey = WorldPosition.WorldMapKey;
                    transportedPosition.WorldCellX = WorldPosition.WorldCellX;
                    transportedPosition.WorldCellY = WorldPosition.WorldCellY - 1;
                    transportedPosition.PositionX = WorldPosition.PositionX;
                    transportedPosition.PositionY = yMax;
                    isCellBoundaryAtEdgeOfCell = true;
                }
                else if (location == 2 && MovementPhysics.VelocityY > 0)
                {
                    transportedPosition.WorldMapKey = WorldPosition.WorldMapKey;
                    transportedPosition.WorldCellX = WorldPosition.WorldCellX;
                    transportedPosition.WorldCellY = WorldPosition.WorldCellY + 1;
                    transportedPosition.PositionX = WorldPosition.PositionX;
                    // Entering from above places the player one tile below the top, because Y is
                    // the sprite's bottom edge.
                    transportedPosition.PositionY = TileSet.DRAW_HEIGHT;
                    isCellBoundaryAtEdgeOfCell = true;
                }
                else if (location == 3 && MovementPhysics.VelocityX < 0)
                {
                    transportedPosition.WorldMapKey = WorldPosition.WorldMapKey;
                    transportedPosition.WorldCellX = WorldPosition.WorldCellX - 1;
                    transportedPosition.WorldCellY = WorldPosition.WorldCellY;
                    transportedPosition.PositionX = xMax;
                    transportedPosition.PositionY = WorldPosition.PositionY;
                    isCellBoundaryAtEdgeOfCell = true;
                }
                else if (location == 4 && MovementPhysics.VelocityX > 0)
                {
                    transportedPosition.WorldMapKey = WorldPosition.WorldMapKey;
                    transportedPosition.WorldCellX = WorldPosition.WorldCellX + 1;
                    transportedPosition.WorldCellY = WorldPosition.WorldCellY;
                    // Entering from the left puts the player at X 0, inside the left margin, but
                    // with positive X velocity, so the left-exit test does not fire again.
                    transportedPosition.PositionX = 0;
                    transportedPosition.PositionY = WorldPosition.PositionY;
                    isCellBoundaryAtEdgeOfCell = true;
                }

                // If no neighbour cell exists at the target coordinates, nothing happens and the
                // player stays at the edge.
                if (isCellBoundaryAtEdgeOfCell && gameData.DoesWorldMapCellExist(transportedPosition))
                {
                    canTransport = true;
                }

                // The player is moved first, then the destination cell is looked up and activated
                // for the new position.
                if (canTransport)
                {
                    ObjectTransporter transporter = new ObjectTransporter(this, gameData);
                    transporter.Transport(transportedPosition);

                    WorldMapCellActivator activator = new WorldMapCellActivator(gameData);
                    WorldMapCell cell = gameData.GetWorldMapCell(transportedPosition);
                    activator.ActivateWorldMapCell(cell, transportedPosition);
                }

            }
        }


        private void CheckForDoorTransport()
        {

            Rectangle collisionArea = GetCurrentCollisionArea();

            bool canTransport = false;

            WorldPosition transportedPosition = null;

            // Every active door is tested. If several overlap the footprint, the last one in the
            // collection decides the destination.
            foreach (var door in gameData.GameState.ActiveDoors)
            {
                if (collisionArea.Intersects(door.Location))
                {
                    transportedPosition = door.TransportPosition;
                    canTransport = true;
                }
            }


            // Transport and activation happen after the loop ends, using the chosen door's
            // TransportPosition.
            if (canTransport)
            {
                ObjectTransporter transporter = new ObjectTransporter(this, gameData);
                transporter.Transport(transportedPosition);

                WorldMapCellActivator activator = new WorldMapCellActivator(gameData);
                WorldMapCell cell = gameData.GetWorldMapCell(transportedPosition);
                activator.ActivateWorldMapCell(cell, transportedPosition);
            }

        }

        public Rectangle GetCurrentCollisionArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            return GetCollisionAreaAtPosition(x, y);
        }

        /// <summary>
        /// The player's footprint is three-quarters of a tile wide and half a tile tall, centred.
        /// With 32-pixel tiles that is (x+4, y-16, 24, 16), narrower than the enemy's
        /// seven-eighths.
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            int width = TileSet.DRAW_WIDTH;
            int newWidth = (int)(width * .75);
            int newHeight = (int)(width * .5);
            return new Rectangle(x + (width - newWidth) / 2, y - newHeight, newWidth, newHeight);
        }

        public Rectangle GetDamageCollisionArea()
        {
            int x = WorldPosition.PositionX;
            int y = WorldPosition.PositionY;
            int width = TileSet.DRAW_WIDTH;
            int newWidth = width * 1;
            int newHeight = width * 1;
            return new Rectangle(x + (width - newWidth) / 2, y - newHeight, newWidth, newHeight);
        }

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
    }

}
