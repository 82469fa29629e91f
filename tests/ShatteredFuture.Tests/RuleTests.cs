/*
 * Runs xUnit tests that check game rules by driving real game objects and asserting their results:
 * inventory stacking, damage, collision, conditional NPC visibility, CSV parsing, frame animation
 * and raw asset caching. Tests that need loaded content run their body through the fixture's Run,
 * while the damage and animator tests build bare objects directly. PlaceAt, At and Enter come from
 * the static import of GameFixture. The clock field and WalkUp serve only the physics test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameArtifacts.Operators.Characters;
using ActionGame.GameResources.Models;
using ActionGame.GameResources.Repository;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Xunit;
using static ShatteredFuture.Tests.GameFixture;

namespace ShatteredFuture.Tests
{
    /// <summary>The rules that play rests on, grouped by the part that holds them.</summary>
    [Collection("Game")]
    public class RuleTests
    {
        /// <summary>
        /// Fixture xUnit shares across the "Game" collection, so its content is loaded once rather
        /// than per test.
        /// </summary>
        private readonly GameFixture game;

        public RuleTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void InventoryFillsTheSlotsFirstStacksUpToCapacityAndRefills()
        {
            game.Run(() =>
            {
                var inventory = new Inventory();
                // Item 2 with null quantity takes Slot1, item 0 with 12 is held to 10 in Slot2
                // while AddItem still returns true, and item 1 goes to the single bag slot.
                Assert.True(inventory.AddItem(game.Item(2), null));
                Assert.True(inventory.AddItem(game.Item(0), 12));
                Assert.True(inventory.AddItem(game.Item(1), 5));
                Assert.Equal(2, inventory.Slot1.Item.Key);
                Assert.Equal(10, inventory.Slot2.Quantity);
                Assert.Equal(1, Assert.Single(inventory.InventorySlots).Item.Key);

                // With Slot2 at 10, one more of item 0 is refused, item 1 stacks from 5 to 9, and
                // item 2 is accepted again without giving Slot1 a quantity or adding a bag slot.
                Assert.False(inventory.AddItem(game.Item(0), 1));
                Assert.True(inventory.AddItem(game.Item(1), 4));
                Assert.Equal(9, inventory.InventorySlots[0].Quantity);
                Assert.True(inventory.AddItem(game.Item(2), 3));
                Assert.Null(inventory.Slot1.Quantity);
                Assert.Single(inventory.InventorySlots);

                // FillAllItems restores Slot2 from 0 to 10 and the bag stack from 9 to 20, so
                // those are the capacities; a null Slot1 quantity stays null.
                inventory.Slot2.Quantity = 0;
                inventory.FillAllItems();
                Assert.Equal(10, inventory.Slot2.Quantity);
                Assert.Equal(20, inventory.InventorySlots[0].Quantity);
                Assert.Null(inventory.Slot1.Quantity);
            });
        }

        [Fact]
        public void DamagerTakesOffDefenceKeepsHealthAtZeroAndCapsHealing()
        {
            var target = new Player(null) { CharacterStats = new CharacterStats { Health = 20, MaximumHealth = 30, Defence = 3 } };
            var damager = new Damager();

            // With Defence 3, damage 10 returns 7 and health goes from 20 to 13; -25 returns
            // unchanged as healing and health stops at MaximumHealth 30, not 38.
            Assert.Equal(7, damager.Do(10, target));
            Assert.Equal(13, target.CharacterStats.Health);
            Assert.Equal(-25, damager.Do(-25, target));
            Assert.Equal(30, target.CharacterStats.Health);
            // Damage far beyond health leaves it at 0, and damage 2 below Defence 3 returns 0
            // rather than a negative heal.
            damager.Do(100, target);
            Assert.Equal(0, target.CharacterStats.Health);
            target.CharacterStats.Health = 30;
            Assert.Equal(0, damager.Do(2, target));
            Assert.Equal(30, target.CharacterStats.Health);
        }

        /// <summary>
        /// Simulated time fed to At; it keeps growing across WalkUp calls, so every Update sees a
        /// later time than the one before.
        /// </summary>
        private double clock;

        /// <summary>
        /// Places the player on a tile, then pushes up and updates 40 times in 0.02 steps, 0.8 of
        /// simulated time, and returns where the player came to rest.
        /// </summary>
        private Rectangle WalkUp(Player player, int tileX, int tileY)
        {
            PlaceAt(player, tileX, tileY);
            for (int i = 1; i <= 40; i++)
            {
                new ObjectMover(player).Move(ObjectMover.Direction.Up);
                player.Update(At(clock += 0.02));
            }
            return player.GetCurrentCollisionArea();
        }

        [Fact]
        public void PhysicsBlocksWallsImpassableTilesNpcsAndEnemies()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                Player player = gameData.GameState.Player;
                // Pixel square of a tile, for comparing rest positions with the 32-pixel grid.
                Rectangle tile(int x, int y) => new Rectangle(x * 32, y * 32, 32, 32);

                // Starting at row 2 (top 64), the player must pass y 48, so it moved, yet never
                // overlap row 0.
                Rectangle area = WalkUp(player, 5, 2);
                Assert.False(area.Intersects(tile(5, 0)));
                Assert.True(area.Top < 48);

                area = WalkUp(player, 17, 9);
                Assert.False(area.Intersects(tile(17, 8)));

                // From row 9 the player must either overlap tile (10,7) or end above it, so
                // nothing before that tile stopped it.
                area = WalkUp(player, 10, 9);
                Assert.True(area.Intersects(tile(10, 7)) || area.Top < 7 * 32);

                // The first active NPC must stop the player from (8,6), top 192, short of
                // overlapping it but above y 130.
                NonPlayerCharacter elder = gameData.GameState.ActiveNonPlayerCharacters[0];
                area = WalkUp(player, 8, 6);
                Assert.False(area.Intersects(elder.GetCurrentCollisionArea()));
                Assert.True(area.Top < 130);

                // The slime is moved into the column first, so the player from row 6 must stop
                // before it yet beyond y 100.
                Enemy slime = gameData.GameState.ActiveEnemies[0];
                PlaceAt(slime, 2, 2);
                area = WalkUp(player, 2, 6);
                Assert.False(area.Intersects(slime.GetCurrentCollisionArea()));
                Assert.True(area.Top < 100);
            });
        }

        [Fact]
        public void CellActivationShowsNpcsWhoseVariableIsSetAndUpdateHidesTheOthers()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                GameState state = gameData.GameState;
                Assert.DoesNotContain(state.ActiveNonPlayerCharacters, npc => npc.ShowIfVariableTrue == "gate_open");

                // Entering a cell after setting the variable activates both the show-if and the
                // hide-if NPCs; only the next Update removes the hide-if ones, leaving 3.
                state.VariableState.SetVariable("gate_open", true);
                Enter(gameData, 0, 0, 0, 5, 5);
                Assert.Contains(state.ActiveNonPlayerCharacters, npc => npc.ShowIfVariableTrue == "gate_open");
                Assert.Contains(state.ActiveNonPlayerCharacters, npc => npc.HideIfVariableTrue == "gate_open");
                gameData.Update(At(1));
                Assert.DoesNotContain(state.ActiveNonPlayerCharacters, npc => npc.HideIfVariableTrue == "gate_open");
                Assert.Equal(3, state.ActiveNonPlayerCharacters.Count);
            });
        }

        [Fact]
        public void ParsersReadDualLayerTilesAnimationsDoorsAndEnemyInventories()
        {
            game.Run(() =>
            {
                var content = game.Engine.GameContentManager;
                // Tiles are indexed [x][y]; layer 2 holds null where nothing sits on top of layer
                // 1.
                WorldMapCell cell = content.WorldMapRepository.GetContent(0).Cells[0][0];
                Assert.Equal(22, cell.GetMaxTileX());
                Assert.Equal(11, cell.GetMaxTileY());
                Assert.Equal(0, cell.TilesLayer1[9][7].Key);
                Assert.Equal(5, cell.TilesLayer2[9][7].Key);
                Assert.Equal(6, cell.TilesLayer2[17][7].Key);
                Assert.Null(cell.TilesLayer2[8][7]);
                Assert.Equal("Door|20|2|1|0|0|3|5", Assert.Single(cell.DoorDefinitions).ToCsvString());
                Assert.Equal(1, content.WorldMapRepository.GetContent(1).Cells[0][0].SongKey);

                // Water with sequence 3, 4 changes texture on each Update and is back at the first
                // after two, so the sequence wraps.
                TileSet water = cell.TilesLayer1[13][7];
                Assert.Equal(new[] { 3, 4 }, water.AnimationSequence);
                var first = water.GetActiveTexture();
                water.Update();
                Assert.NotSame(first, water.GetActiveTexture());
                water.Update();
                Assert.Same(first, water.GetActiveTexture());

                // Inventory entries are split by | and fields by colons; an empty quantity field
                // reads as null.
                EnemyDefinition slime = content.EnemyDefinitionRepository.GetContent(0);
                Assert.Equal("0,Slime,2,4,10,4,0,0,1.5,4::0.6|0:3:0.4,,", slime.ToCsvString());
                Assert.Null(slime.Inventory[0].Quantity);
                Assert.Equal(3, slime.Inventory[1].Quantity);

                // de-DE writes decimals with a comma, so this checks that 1.5 is read and written
                // the same under any culture; finally restores the culture for later tests.
                CultureInfo culture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Assert.Equal("0,Slime,2,4,10,4,0,0,1.5,4::0.6|0:3:0.4,,", new FileEnemyDefinitionRepository("enemies.csv").GetContent(0).ToCsvString());
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
                // Entries with fields left off come back with 0 filled in, as "4|0:3" becomes
                // "4::0|0:3:0".
                string path = Path.GetTempFileName();
                File.WriteAllLines(path, new[] { EnemyDefinition.GetCsvTitle(), "0,Slime,2,4,10,4,0,0,1.5,4|0:3,," });
                Assert.Equal("0,Slime,2,4,10,4,0,0,1.5,4::0|0:3:0,,", new FileEnemyDefinitionRepository(path).GetContent(0).ToCsvString());
                // A non-numeric key must make the character set constructor throw FormatException.
                File.WriteAllLines(path, new[] { "Key,TextureKey", "x,0" });
                Assert.Throws<FormatException>(() => new FileCharacterSetRepository(null, path));
                // Opening with FileShare.None succeeds only if no handle is still open, so the
                // repositories must have released the file.
                File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                File.Delete(path);
            });
        }

        [Fact]
        public void AnimatorFacesTheWayACharacterMovesAndStepsThroughItsFrames()
        {
            var player = new Player(null) { CharacterSet = new CharacterSet(), MovementPhysics = new MovementPhysics() };
            var animator = new CharacterSetAnimator(player);

            // Horizontal speed 4.5 outweighs vertical 1, so the first update faces Left.
            player.MovementPhysics.VelocityX = -4.5;
            player.MovementPhysics.VelocityY = 1;
            animator.Update();
            Assert.Equal(CharacterSet.Frame.Left, player.CharacterSet.CurrentFrame);
            // The query is lazy and its Update calls run during ToArray, giving the four-frame
            // cycle Left_1, Left_2, Left_3, Left.
            var steps = Enumerable.Range(0, 4).Select(i => { animator.Update(); return player.CharacterSet.CurrentFrame; });
            Assert.Equal(new[] { CharacterSet.Frame.Left_1, CharacterSet.Frame.Left_2, CharacterSet.Frame.Left_3, CharacterSet.Frame.Left }, steps.ToArray());
            animator.Update();

            player.MovementPhysics.VelocityX = 0;
            player.MovementPhysics.VelocityY = -3;
            // A change of direction starts at the base frame Up, and the next update steps to
            // Up_1.
            animator.Update();
            Assert.Equal(CharacterSet.Frame.Up, player.CharacterSet.CurrentFrame);
            animator.Update();
            Assert.Equal(CharacterSet.Frame.Up_1, player.CharacterSet.CurrentFrame);

            // The expected frame for a slow downward 0.5 is the base Up, not a Down frame.
            player.MovementPhysics.VelocityY = 0.5;
            animator.Update();
            Assert.Equal(CharacterSet.Frame.Up, player.CharacterSet.CurrentFrame);
        }

        [Fact]
        public void RawContentMapsKeysToNamesAndLoadsEachAssetOnce()
        {
            game.Run(() =>
            {
                IRawContentManager raw = game.Engine.RawContentManager;
                // Lookups by path and by key must return the same reference, so each asset is
                // loaded once and cached; an unknown key throws KeyNotFoundException.
                Assert.Same(raw.TextureRepository.GetContent("textures\\tiles\\floor"), raw.TextureRepository.GetContent(3));
                Assert.Same(raw.SongRepository.GetContent(1), raw.SongRepository.GetContent("music\\cave"));
                Assert.Same(raw.SongRepository.GetContent(1), raw.SongRepository.GetContent(1));
                Assert.Same(raw.FontRepository.GetContent("fonts\\UiControl"), raw.FontRepository.GetContent(FontType.UiControl));
                Assert.Same(raw.SoundEffectRepository.GetContent("soundeffects\\slash"), raw.SoundEffectRepository.GetContent("soundeffects\\slash"));
                Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => raw.SongRepository.GetContent(99));
            });
        }
    }
}
