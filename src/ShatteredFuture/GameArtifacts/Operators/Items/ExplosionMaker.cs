/*
 * Adds one Explosion sprite with the given attack and size, positioned relative to the given
 * point, and plays an explosion sound on every call. It keeps only its dependencies and the list
 * of objects the explosion should ignore, so one instance can be reused for many explosions, as
 * DynamiteThrower does.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class ExplosionMaker
	{
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private IList<IBattleObject> ignoredObjects;

        public ExplosionMaker(IRawContentManager rawContentManager, GameData gameData, IList<IBattleObject> ignoredObjects)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.ignoredObjects = ignoredObjects;
        }

        /// <summary>
        /// The caller chooses both attack and size. For example, DynamiteThrower passes 64 for the
        /// size.
        /// </summary>
        public void Do(WorldPosition position, int attack, int size)
        {
            Explosion explosionWeaponSprite = new Explosion(this.rawContentManager, this.gameData, position, attack, size, this.ignoredObjects);

            // X moves left by half the explosion size and right by half a tile width. With size
            // 64, that is -32 + TileSet.DRAW_WIDTH / 2.
            explosionWeaponSprite.WorldPosition.PositionX += -1 * size / 2 + TileSet.DRAW_WIDTH / 2;
            // Y moves down by half the explosion size and up by half of TileSet.DRAW_WIDTH. The
            // width constant is used here for the vertical shift as well.
            explosionWeaponSprite.WorldPosition.PositionY += size / 2 - TileSet.DRAW_WIDTH / 2;
            gameData.GameState.ActiveWeaponSprites.Add(explosionWeaponSprite);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\bomb-explosion").Play();
        }
    }
}
