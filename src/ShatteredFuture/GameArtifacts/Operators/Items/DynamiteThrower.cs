/*
 * Sets off eight explosions in a ring around the caster by calling one ExplosionMaker eight times
 * with the same attack power and size. Each placement starts from caster.WorldPosition.Copy() and
 * adds its own offset. The offsets are written out one by one rather than computed in a loop. The
 * ignored-object list is passed straight through to ExplosionMaker, which receives null when this
 * is reached from InventoryItemUser. Each explosion also triggers ExplosionMaker's sound, so the
 * sound plays eight times.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class DynamiteThrower
	{
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        private IList<IBattleObject> ignoredObjects;

        public DynamiteThrower(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower, IList<IBattleObject> ignoredObjects)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;

            this.ignoredObjects = ignoredObjects;
        }

        public void Do(IBattleObject caster)
        {
            int attackPower;
            if (this.isFixedAttackPower)
            {
                attackPower = this.attackPower;
            }
            else
            {
                // A non-fixed power adds the caster's Attack to the item power before it reaches
                // all eight explosions.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }
            ExplosionMaker explosionMaker = new ExplosionMaker(this.rawContentManager, this.gameData, this.ignoredObjects);
            WorldPosition location = null;
            // With dynamiteSize 64, dynamiteRingOffset 4 and centerOffsetX -8, the ring positions
            // land roughly 60 pixels from the caster on each axis.
            int dynamiteSize = 64;
            //place 8 in a ring around the caster
            int dynamiteRingOffset = 4;
            int centerOffsetX = -8;
            // This is zero, so it adds nothing to any of the Y offsets below.
            int centerOffsetY = 0 + 0;
            location = caster.WorldPosition.Copy();
            // Right: 64 + 4 - 8 = 60 on X, with no change to Y.
            location.PositionX += dynamiteSize + dynamiteRingOffset + centerOffsetX;
            location.PositionY += centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            // Left: -64 + 16 - 4 - 8 = -60 on X, which mirrors the right-hand position.
            location.PositionX += -1 * dynamiteSize + 16 + (-1 * dynamiteRingOffset) + centerOffsetX;
            location.PositionY += centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            // Up: 8 - 8 = 0 on X, and -64 + 8 - 4 = -60 on Y.
            location.PositionX += 8 + centerOffsetX;
            location.PositionY += -1 * dynamiteSize + 8 + (-1 * dynamiteRingOffset) + centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            location.PositionX += 8 + centerOffsetX;
            // Down: 0 on X, and 64 - 12 + 4 = 56 on Y. Downward placements therefore sit 4 pixels
            // closer to the caster than upward ones.
            location.PositionY += 1 * dynamiteSize - 12 + (1 * dynamiteRingOffset) + centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            location.PositionX += 1 * dynamiteSize + (1 * dynamiteRingOffset) + centerOffsetX;
            // Down-right: 60 on X and 56 on Y.
            location.PositionY += 1 * dynamiteSize - 12 + (1 * dynamiteRingOffset) + centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            location.PositionX += -1 * dynamiteSize + 16 + (-1 * dynamiteRingOffset) + centerOffsetX;
            // Down-left: -60 on X and 56 on Y.
            location.PositionY += 1 * dynamiteSize - 12 + (1 * dynamiteRingOffset) +  centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            location.PositionX += 1 * dynamiteSize + (1 * dynamiteRingOffset) + centerOffsetX;
            // Up-right: 60 on X and -60 on Y.
            location.PositionY += -1 * dynamiteSize + 8 + (-1 * dynamiteRingOffset) + centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);

            location = caster.WorldPosition.Copy();
            location.PositionX += -1 * dynamiteSize + 16 + (-1 * dynamiteRingOffset) + centerOffsetX;
            // Up-left: -60 on X and -60 on Y, which completes the eight positions.
            location.PositionY += -1 * dynamiteSize + 8 + (-1 * dynamiteRingOffset) + centerOffsetY;
            explosionMaker.Do(location, attackPower, dynamiteSize);
        }
    }
}
