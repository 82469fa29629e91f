/*
 * Handles a defeated object by spawning a death effect sprite half a tile left of and half a tile
 * below its position. When the object is exactly an Enemy, the enemy's inventory is also rolled
 * for item drops, which become item sprites in the game state. A death sound plays in every case.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using System;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class DeathBringer
	{
        private IGameContentManager gameContentManager;
        private IRawContentManager rawContentManager;
        private GameData gameData;

        public DeathBringer(IGameContentManager gameContentManager, IRawContentManager rawContentManager, GameData gameData)
        {
            this.gameContentManager = gameContentManager;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
        }

        public void Do(IMoveableObject source)
        {
            EnemyDeathSprite deathSprite = new EnemyDeathSprite(rawContentManager, gameData, source.WorldPosition);
            deathSprite.WorldPosition.PositionX -= TileSet.DRAW_WIDTH / 2;
            deathSprite.WorldPosition.PositionY += TileSet.DRAW_HEIGHT / 2;
            gameData.GameState.ActiveWeaponSprites.Add(deathSprite);

            // This is an exact type comparison, so an object whose runtime type is a subclass of
            // Enemy gets no drop roll.
            if (source.GetType() == typeof(Enemy))
            {
                Enemy enemy = (Enemy)source;
                //roll for item drops from enemy inventory
                double dropRoll = new Random().NextDouble();
                // A single roll is shared by every inventory entry, so several items can drop
                // together. For example, with a roll of 0.2, entries with chances 0.5 and 0.3 both
                // drop. With a roll of 0.4, only the 0.5 entry drops.
                foreach (var itemContainer in enemy.Inventory)
                {
                    if (dropRoll <= itemContainer.ChanceToDrop)
                    {
                        // Each drop is placed at the enemy's own position, not at the shifted
                        // death sprite position, and uses the entry's item key and quantity.
                        var itemSprite = new GameArtifacts.Models.Items.ItemSprite(this.gameContentManager, this.rawContentManager, this.gameData, enemy.WorldPosition, itemContainer.ItemKey, itemContainer.Quantity);
                        gameData.GameState.ActiveItemSprites.Add(itemSprite);
                    }
                }
            }

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\enemy-death").Play();
        }
    }
}
