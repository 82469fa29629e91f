/*
 * Places a moveable object at a given world position and stops it. It copies the map key, the cell
 * and the in-cell coordinates onto the object's own position and zeroes its velocity and
 * acceleration.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Models;

namespace ActionGame.GameArtifacts.Operators
{
    public class ObjectTransporter
    {
        GameData gameData;
        IMoveableObject moveableObject;

        public ObjectTransporter(IMoveableObject moveableObject, GameData gameData)
        {
            this.moveableObject = moveableObject;
            this.gameData = gameData;
        }

        public void Transport(WorldPosition worldPosition)
        {
            // The five fields are copied one by one into the object's position instead of
            // assigning the passed position to it.
            WorldPosition playerWorldPosition = this.moveableObject.WorldPosition;
            playerWorldPosition.WorldMapKey = worldPosition.WorldMapKey;
            playerWorldPosition.WorldCellX = worldPosition.WorldCellX;
            playerWorldPosition.WorldCellY = worldPosition.WorldCellY;
            playerWorldPosition.PositionX = worldPosition.PositionX;
            playerWorldPosition.PositionY = worldPosition.PositionY;

            // Zeroing both axes keeps motion started earlier, such as by ObjectMover, from
            // carrying the object on from its new spot.
            MovementPhysics movementPhysics = this.moveableObject.MovementPhysics;
            movementPhysics.AccelerationX = 0;
            movementPhysics.AccelerationY = 0;
            movementPhysics.VelocityX = 0;
            movementPhysics.VelocityY = 0;
        }

    }
}
