/*
 * Turns an inventory Item into an action by its integer Key. Each call builds a new operator from
 * the item's IsFixedPower and Power, then runs it on the stored user. Keys 0 to 11 are mapped,
 * with keys 3, 4, 7 and 11 all going to Healer. Any other key does nothing. Every operator that
 * takes an ignored-object list receives null here.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.RawResources.Manager;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class InventoryItemUser
	{
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private IBattleObject user;

        public InventoryItemUser(IRawContentManager rawContentManager, GameData gameData, IBattleObject user)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.user = user;
        }

        //item key value
        public void UseItem(Item item)
        {
            // Mapping by key: 0 bomb, 1 tomahawk, 2 punch, 3/4/7/11 heal, 5 fire, 6 dynamite, 8
            // axe, 9 gun, 10 energy gun.
            if (item.Key == 0)
            {
                BombDropper bombDropper = new BombDropper(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power);
                bombDropper.Do(this.user);
            }
            else if (item.Key == 1)
            {
                TomahawkThrower tomahawkThrower = new TomahawkThrower(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power);
                tomahawkThrower.Do(this.user);
            }
            else if (item.Key == 2)
            {
                Puncher puncher = new Puncher(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power);
                puncher.Do(this.user);
            }
            else if ((item.Key == 3) || (item.Key == 7))
            {
                Healer healer = new Healer(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power);
                healer.Do(this.user);
            }
            else if ((item.Key == 4) || (item.Key == 11))
            {
                // This branch builds the same Healer as the one above. Keys 4 and 11 differ from 3
                // and 7 only through the item's own power values.
                Healer healer = new Healer(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power);
                healer.Do(this.user);
            }
            else if (item.Key == 5)
            {
                // The list of objects to ignore is passed as null for fire, and likewise for
                // dynamite, gun and energy gun.
                FireThrower fireThrower = new FireThrower(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power, null);
                fireThrower.Do(this.user);
            }
            else if (item.Key == 6)
            {
                DynamiteThrower dynamiteThrower = new DynamiteThrower(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power, null);
                dynamiteThrower.Do(this.user);
            }
            else if (item.Key == 8)
            {
                AxeSlasher axeSlasher = new AxeSlasher(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power);
                axeSlasher.Do(this.user);
            }
            else if (item.Key == 9)
            {
                GunShooter gunShooter = new GunShooter(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power, null);
                gunShooter.Do(this.user);
            }
            else if (item.Key == 10)
            {
                EnergyGunShooter energyGunShooter = new EnergyGunShooter(this.rawContentManager, this.gameData, item.IsFixedPower, item.Power, null);
                energyGunShooter.Do(this.user);
            }
        }
    }
}
