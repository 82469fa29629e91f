/*
 * Holds the live world state shared by the frame update and the weapon sprites. That is the
 * player, the named flag store, the lists of active NPCs, doors, enemies and sprites, and the
 * currently activated NPC or plot item. The lists are created once in the constructor and only
 * their contents change, so references held elsewhere stay valid. GetBattleObjectsInArea is the
 * hit test weapons use: it returns the player and the enemies whose damage areas overlap a
 * rectangle.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Maps;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.Game
{
    public class GameState
    {
        public Player Player { get; set; }
        public VariableState VariableState { get; set; }

        // NPC Stuff
        public IList<NonPlayerCharacter> ActiveNonPlayerCharacters { get; private set; }
        /// <summary>
        /// A non-null value here, or in ActivatedPlotItem, pauses everything in GameData.Update
        /// except the player.
        /// </summary>
        public NonPlayerCharacter ActivatedNonPlayerCharacter;

        // Plot Item Stuff
        public PlotItem ActivatedPlotItem;

        // Doors
        public IList<Door> ActiveDoors { get; private set; }

        // Weapons
        public IList<IWeaponSprite> ActiveWeaponSprites { get; private set; }

        // Enemies
        public IList<Enemy> ActiveEnemies { get; private set; }

        // Display Sprites
        public IList<IWeaponSprite> ActiveDisplaySprites { get; private set; }

        // Items
        public IList<Items.ItemSprite> ActiveItemSprites { get; private set; }

        /// <summary>
        /// Player is not created here, so it must be assigned before GetBattleObjectsInArea or a
        /// frame update runs.
        /// </summary>
        public GameState()
        {
            this.VariableState = new VariableState();
            ActiveNonPlayerCharacters = new List<NonPlayerCharacter>();
            ActiveDoors = new List<Door>();
            ActiveWeaponSprites = new List<IWeaponSprite>();
            ActiveEnemies = new List<Enemy>();
            ActiveDisplaySprites = new List<IWeaponSprite>();
            ActiveItemSprites = new List<Items.ItemSprite>();
        }

        public bool IsPlotActive()
        {
            return this.ActivatedNonPlayerCharacter != null || this.ActivatedPlotItem != null;
        }

        /// <summary>
        /// The player is tested first, then enemies in list order; NPCs are never returned.
        /// Rectangle.Intersects does not count rectangles that only share an edge.
        /// </summary>
        public IList<IBattleObject> GetBattleObjectsInArea(Rectangle rect)
        {
            IList<IBattleObject> battleObjects = new List<IBattleObject>();
            // Detect Player
            if (rect.Intersects(this.Player.GetDamageCollisionArea()))
            {
                battleObjects.Add(this.Player);
            }

            // Detect Enemies
            foreach (Enemy enemy in this.ActiveEnemies)
            {
                if (rect.Intersects(enemy.GetDamageCollisionArea()))
                {
                    battleObjects.Add(enemy);
                }
            }

            return battleObjects;
        }
    }
}
