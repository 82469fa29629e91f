/*
 * Plays each player action against the shared engine and the shipped game data, then checks the
 * resulting state, screens, music and drawn pixels. Every test body runs inside game.Run so the
 * engine is touched only from the fixture's thread. Most tests start a fresh game with NewGame,
 * because state left by earlier tests remains. Private members of the engine and screens are
 * reached by reflection. Time is driven by explicit GameTime values from At rather than a real
 * clock, so delays and animation steps can be hit exactly.
 */
using System;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using ActionGame.GameArtifacts.Intelligence.EnemyAttack;
using ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameArtifacts.Operators.Items;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using ActionGame.UserInterface.Control;
using ActionGame.UserInterface.Helper;
using ActionGame.UserInterface.Screen;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static ShatteredFuture.Tests.GameFixture;

namespace ShatteredFuture.Tests
{
    /// <summary>One test for each thing a player does, through the engine's own screens on the shipped data.</summary>
    [Collection("Game")]
    public class JobTests
    {
        private readonly GameFixture game;

        public JobTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Index y * 704 + x matches the 704-pixel-wide picture from GameFixture.Draw; pixel (245,
        /// 190) is entry 190 * 704 + 245 = 134005.
        /// </summary>
        private static void AssertColor(Color[] pixels, int x, int y, int r, int g, int b)
        {
            Assert.Equal(new Color(r, g, b), pixels[y * 704 + x]);
        }

        [Fact]
        public void StartOpensTheMainMenuWithTitleMusic()
        {
            game.Run(() =>
            {
                // StartScreen and StartMusic were recorded after the fixture's first frame, so
                // these checks hold whatever earlier tests changed.
                Assert.Equal("Shattered Future", game.Engine.Window.Title);
                Assert.Equal(Screen.ScreenType.MainMenu, game.StartScreen);
                // Assert.Same passes because the song repository returns its cached instance for
                // the same name.
                Assert.Same(game.Engine.RawContentManager.SongRepository.GetContent("music\\title"), game.StartMusic);

                Screen menu = game.GetScreen(Screen.ScreenType.MainMenu);
                Assert.Equal(new[] { "New Game", "Load Game", "Close" }, menu.Controls.OfType<Button>().Select(b => b.Text));
                Label[] labels = menu.Controls.OfType<Label>().ToArray();
                // The first two labels form the title; the third must use the UiControl font from
                // the font repository.
                Assert.Equal(new[] { "Shattered", "Future" }, labels.Take(2).Select(l => l.Text));
                Assert.Same(game.Engine.RawContentManager.FontRepository.GetContent(FontType.UiControl), labels[2].Font);
                Assert.StartsWith("Controls", labels[2].Text);
            });
        }

        [Fact]
        public void MenuSelectionWrapsAndAPressedButtonActsLater()
        {
            game.Run(() =>
            {
                Screen mainMenu = game.GetScreen(Screen.ScreenType.MainMenu);
                // With three buttons, two SelectNext calls from Load Game wrap round to New Game,
                // and SelectPrev from New Game wraps back to Close.
                mainMenu.Controls.Select(FindButton(mainMenu, "New Game"));
                mainMenu.Controls.SelectNext();
                Assert.Same(FindButton(mainMenu, "Load Game"), mainMenu.Controls.GetSelected());
                mainMenu.Controls.SelectNext();
                mainMenu.Controls.SelectNext();
                Assert.Same(FindButton(mainMenu, "New Game"), mainMenu.Controls.GetSelected());
                mainMenu.Controls.SelectPrev();
                Assert.Same(FindButton(mainMenu, "Close"), mainMenu.Controls.GetSelected());

                var button = new Button { Location = new Rectangle(100, 50, 200, 30), Text = "Go" };
                // textLocation is private, so the expected drawing position is checked through
                // reflection.
                Assert.Equal(new Vector2(184, 58), typeof(Button).GetField("textLocation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button));

                // NewGame supplies the GameData that the pressed game-menu button is expected to
                // clear.
                game.NewGame();
                game.Engine.ChangeScreen(Screen.ScreenType.GameMenu);
                Screen gameMenu = game.GetScreen(Screen.ScreenType.GameMenu);
                gameMenu.Controls.Select(FindButton(gameMenu, "Resume"));
                gameMenu.Controls.SelectNext();
                gameMenu.Controls.SelectNext();
                gameMenu.Controls[gameMenu.Controls.IndexOfSelected()].Press(At(30));
                // The pixel is checked while the button is pressed but before its action has run.
                AssertColor(game.Draw(gameMenu), 245, 190, 240, 120, 40);
                // At 0.2 s after the press the action has not run yet and GameData remains; by 0.5
                // s it has run, clearing GameData and returning to the main menu.
                gameMenu.Update(At(30.2));
                Assert.NotNull(game.Engine.GameData);
                gameMenu.Update(At(30.5));
                Assert.Null(game.Engine.GameData);
                Assert.Equal(Screen.ScreenType.MainMenu, game.ActiveScreen);
            });
        }

        [Fact]
        public void NewGameStartsAtThePlayerStartAndDrawsTheCell()
        {
            game.Run(() =>
            {
                // Click presses at 40 s and updates at 40.5 s, by which time New Game has built
                // the game and switched to the game screen.
                Click(game.GetScreen(Screen.ScreenType.MainMenu), "New Game", 40);

                GameData gameData = game.Engine.GameData;
                Player player = gameData.GameState.Player;
                Assert.Equal(Screen.ScreenType.Game, game.ActiveScreen);
                // Positions print as map - cell X,cell Y - pixel X,pixel Y, so the player starts
                // on map 0, cell 0,0, at pixel 160,192.
                Assert.Equal("0 - 0,0 - 160,192", player.WorldPosition.ToString());
                Assert.Equal(2, player.Inventory.Slot1.Item.Key);
                Assert.Equal(3, gameData.GameState.ActiveNonPlayerCharacters.Count);
                Assert.Single(gameData.GameState.ActiveEnemies);

                // The screen is updated once at 41 s before Draw, and each pixel check compares an
                // exact colour at one point of the 704 by 384 picture.
                game.GetScreen(Screen.ScreenType.Game).Update(At(41));
                Color[] pixels = game.Draw(game.GetScreen(Screen.ScreenType.Game));
                AssertColor(pixels, 5, 5, 70, 70, 70);
                AssertColor(pixels, 80, 80, 195, 175, 120);
                AssertColor(pixels, 176, 170, 40, 80, 230);
                AssertColor(pixels, 272, 100, 40, 190, 60);
                AssertColor(pixels, 560, 100, 210, 30, 30);
                AssertColor(pixels, 304, 240, 20, 100, 30);
                AssertColor(pixels, 560, 240, 120, 80, 40);
                Assert.Contains(pixels[240 * 704 + 432], new[] { new Color(40, 90, 200), new Color(70, 130, 240) });
                AssertColor(pixels, 400, 375, 45, 45, 45);
                AssertColor(pixels, 50, 368, 255, 200, 150);

                var comparer = new MoveableObjectComparer();
                NonPlayerCharacter elder = gameData.GameState.ActiveNonPlayerCharacters[0];
                PlaceAt(player, 5, 3);
                // With the player placed at tile 5,3, comparing the pair in either order must give
                // opposite results, which sorting with this comparer relies on.
                Assert.Equal(-comparer.Compare(player, elder), comparer.Compare(elder, player));
            });
        }

        [Fact]
        public void WalkingAcceleratesTheCharacterAndFacesTheWayItGoes()
        {
            game.Run(() =>
            {
                Player player = game.NewGame().GameState.Player;
                // Starting at X 160, the first update moves 4 pixels to 164 with velocity 4.0 and
                // turns the character to the first Right frame. The second update, still heading
                // right, moves to 168, and CharacterSetAnimator steps to Right_1.
                new ObjectMover(player).Move(ObjectMover.Direction.Right);
                player.Update(At(1));
                Assert.Equal(164, player.WorldPosition.PositionX);
                Assert.Equal(4.0, player.MovementPhysics.VelocityX);
                Assert.Equal(CharacterSet.Frame.Right, player.CharacterSet.CurrentFrame);
                player.Update(At(1.2));
                Assert.Equal(168, player.WorldPosition.PositionX);
                Assert.Equal(CharacterSet.Frame.Right_1, player.CharacterSet.CurrentFrame);
            });
        }

        [Fact]
        public void WalkingOffTheEdgeMovesToTheNeighbourCellAndBack()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                Player player = gameData.GameState.Player;
                // From X 668, one 4-pixel step to the right crosses the cell's edge. The player
                // lands in cell 1,0 at X 0 with Y unchanged, and the active enemies and NPCs are
                // replaced by that cell's.
                player.WorldPosition.PositionX = 668;
                new ObjectMover(player).Move(ObjectMover.Direction.Right);
                player.Update(At(1));
                Assert.Equal("0 - 1,0 - 0,192", player.WorldPosition.ToString());
                Assert.Equal(4, gameData.GameState.ActiveEnemies.Count);
                Assert.Empty(gameData.GameState.ActiveNonPlayerCharacters);

                // Going left from X 8 leaves through the left edge, arriving back in cell 0,0 at X
                // 672 and restoring its three NPCs.
                player.WorldPosition.PositionX = 8;
                new ObjectMover(player).Move(ObjectMover.Direction.Left);
                player.Update(At(2));
                Assert.Equal("0 - 0,0 - 672,192", player.WorldPosition.ToString());
                Assert.Equal(3, gameData.GameState.ActiveNonPlayerCharacters.Count);
            });
        }

        [Fact]
        public void DoorsLeadToTheirMapCellAndTile()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                Player player = gameData.GameState.Player;
                // Tile 20,2 holds a door: one update carries the player to map 1 at 96,192, with
                // that map's six enemies. Tile 1,5 there leads back to map 0 at 576,96.
                PlaceAt(player, 20, 2);
                player.Update(At(1));
                Assert.Equal("1 - 0,0 - 96,192", player.WorldPosition.ToString());
                Assert.Equal(6, gameData.GameState.ActiveEnemies.Count);

                PlaceAt(player, 1, 5);
                player.Update(At(2));
                Assert.Equal("0 - 0,0 - 576,96", player.WorldPosition.ToString());
            });
        }

        [Fact]
        public void EachCellPlaysItsSongAndKeepsItWhileItIsTheSame()
        {
            game.Run(() =>
            {
                RawContentRepository<Microsoft.Xna.Framework.Media.Song> songs = game.Engine.RawContentManager.SongRepository;
                Player player = game.NewGame().GameState.Player;
                game.Engine.ChangeScreen(Screen.ScreenType.Game);
                Screen screen = game.GetScreen(Screen.ScreenType.Game);
                screen.Update(At(50));
                // Key 0 and the name music\\overworld give the same cached song, which shows that
                // the songs key file maps key 0 to that name.
                Assert.Same(songs.GetContent(0), game.Engine.BackgroundMusic);
                Assert.Same(songs.GetContent("music\\overworld"), game.Engine.BackgroundMusic);

                PlaceAt(player, 20, 2);
                // After the door takes the player to map 1, the next game-screen update switches
                // to the song with key 1.
                screen.Update(At(50.1));
                Assert.Same(songs.GetContent(1), game.Engine.BackgroundMusic);
            });
        }

        [Fact]
        public void TalkingRunsTheWholePlot()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                GameState state = gameData.GameState;
                Player player = state.Player;
                // Tile 8,4 facing Up is where the Command activation finds the NPC that starts
                // this plot.
                PlaceAt(player, 8, 4);
                player.CharacterSet.CurrentFrame = CharacterSet.Frame.Up;
                player.CharacterStats.Health = 50;

                Assert.True(new NonPlayerCharacterActivator(gameData).ActivateNonPlayerCharacter(NonPlayerCharacterDefinition.Activation.Command));
                var plot = new PlotRunner(gameData);
                // Each GoToNextItem activates the next plot item, and the assertions after each
                // call check the state that item leaves.
                plot.GoToNextItem();
                Assert.Equal(PlotItem.Types.Text, state.ActivatedPlotItem.Type);
                Assert.StartsWith("Welcome", state.ActivatedPlotItem.Value);
                SpriteFont font = game.Engine.RawContentManager.FontRepository.GetContent("fonts\\Normal");
                // Every line that TextHelper.GetCroppedText produces must measure at most 460
                // pixels wide in the Normal font; the line itself is the failure message.
                Assert.All(TextHelper.GetCroppedText(state.ActivatedPlotItem.Value, font, 460).Split('\n'), line => Assert.True(font.MeasureString(line).X <= 460, line));
                game.Engine.ChangeScreen(Screen.ScreenType.Game);
                // While a text item is active, this point of the game screen must show the given
                // colour.
                AssertColor(game.Draw(game.GetScreen(Screen.ScreenType.Game)), 110, 340, 30, 30, 110);

                // The second item opens the gate: it sets gate_open, adds a fourth NPC, fills the
                // inventory and puts five of item 0 in Slot2, but leaves health at 50.
                plot.GoToNextItem();
                Assert.StartsWith("The gate is open", state.ActivatedPlotItem.Value);
                Assert.True(state.VariableState.GetVariable("gate_open"));
                Assert.Equal(4, state.ActiveNonPlayerCharacters.Count);
                Assert.Equal(0, player.Inventory.Slot2.Item.Key);
                Assert.Equal(5, player.Inventory.Slot2.Quantity);
                // The inventory slots must hold these item keys in this order, and the item in
                // slot index 3 carries no quantity.
                Assert.Equal(new[] { 1, 5, 6, 8, 9, 10, 3, 7 }, player.Inventory.InventorySlots.Select(s => s.Item.Key));
                Assert.Null(player.Inventory.InventorySlots[3].Quantity);
                Assert.Equal(50, player.CharacterStats.Health);

                // The third item raises health and its maximum to 120, sets attack to 3 and
                // defence to 2, and tops up item 0 from 5 to 10 and the first inventory slot to
                // 20.
                plot.GoToNextItem();
                Assert.StartsWith("Your items are full", state.ActivatedPlotItem.Value);
                Assert.Equal(120, player.CharacterStats.Health);
                Assert.Equal(120, player.CharacterStats.MaximumHealth);
                Assert.Equal(3, player.CharacterStats.Attack);
                Assert.Equal(2, player.CharacterStats.Defence);
                Assert.Equal(10, player.Inventory.Slot2.Quantity);
                Assert.Equal(20, player.Inventory.InventorySlots[0].Quantity);

                plot.GoToNextItem();
                Assert.False(state.IsPlotActive());
                // Once the plot has ended, a GameData update must leave no NPC hidden by gate_open
                // and at least one NPC shown by it.
                gameData.Update(At(1));
                Assert.DoesNotContain(state.ActiveNonPlayerCharacters, npc => npc.HideIfVariableTrue == "gate_open");
                Assert.Contains(state.ActiveNonPlayerCharacters, npc => npc.ShowIfVariableTrue == "gate_open");

                // Talking again and running two items must not add a second copy of the NPC that
                // gate_open shows.
                Assert.True(new NonPlayerCharacterActivator(gameData).ActivateNonPlayerCharacter(NonPlayerCharacterDefinition.Activation.Command));
                plot.GoToNextItem();
                plot.GoToNextItem();
                Assert.Single(state.ActiveNonPlayerCharacters, npc => npc.ShowIfVariableTrue == "gate_open");
            });
        }

        [Fact]
        public void WalkingIntoATouchNpcStartsItsPlot()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                Player player = gameData.GameState.Player;
                // At tile 3,9 facing Up, the NPC in front reacts only to Touch: Command activation
                // returns false, while Touch returns true and starts its plot.
                PlaceAt(player, 3, 9);
                player.CharacterSet.CurrentFrame = CharacterSet.Frame.Up;
                var activator = new NonPlayerCharacterActivator(gameData);

                Assert.False(activator.ActivateNonPlayerCharacter(NonPlayerCharacterDefinition.Activation.Command));
                Assert.True(activator.ActivateNonPlayerCharacter(NonPlayerCharacterDefinition.Activation.Touch));
                Assert.True(gameData.GameState.IsPlotActive());
                new PlotRunner(gameData).GoToNextItem();
                Assert.Equal("Hey! Watch where you walk.", gameData.GameState.ActivatedPlotItem.Value);
            });
        }

        [Fact]
        public void EveryItemKindActsWhenUsed()
        {
            game.Run(() =>
            {
                // Item keys whose use must raise health; every other key from 0 to 11 must produce
                // a weapon sprite instead.
                int[] heals = { 3, 4, 7, 11 };
                for (int key = 0; key <= 11; key++)
                {
                    // A new game for each key, so one item's effects do not carry into the next
                    // check.
                    GameData gameData = game.NewGame();
                    Player player = gameData.GameState.Player;
                    player.CharacterSet.CurrentFrame = CharacterSet.Frame.Right;
                    player.CharacterStats.Health = 10;

                    new InventoryItemUser(game.Engine.RawContentManager, gameData, player).UseItem(game.Item(key));

                    if (heals.Contains(key))
                    {
                        Assert.True(player.CharacterStats.Health > 10, "item " + key);
                    }
                    else
                    {
                        Assert.True(gameData.GameState.ActiveWeaponSprites.Count > 0, "item " + key);
                    }
                }

                GameData fight = game.NewGame();
                Enemy slime = fight.GameState.ActiveEnemies[0];
                // The slime is placed one tile to the right of the player's starting tile, the
                // direction the player is set to face.
                PlaceAt(slime, 6, 5);
                fight.GameState.Player.CharacterSet.CurrentFrame = CharacterSet.Frame.Right;
                new InventoryItemUser(game.Engine.RawContentManager, fight, fight.GameState.Player).UseItem(fight.GameState.Player.Inventory.Slot1.Item);
                // Updating the weapon sprite once applies its hit: the slime drops to 6 health and
                // a single DamageSprite appears.
                fight.GameState.ActiveWeaponSprites[0].Update(At(1));
                Assert.Equal(6, slime.CharacterStats.Health);
                Assert.IsType<DamageSprite>(Assert.Single(fight.GameState.ActiveDisplaySprites));
            });
        }

        [Fact]
        public void EveryMovementAndAttackTypeActsAndAttacksHurt()
        {
            game.Run(() =>
            {
                // Indexed by an enemy definition's MovementKey and AttackKey; keys 0 to 3 all
                // stand still, each with its own facing taken from noMotionFacing.
                Type[] movements = { typeof(NoMotionMovement), typeof(NoMotionMovement), typeof(NoMotionMovement), typeof(NoMotionMovement), typeof(SlowRandomMotion), typeof(FastRandomMotion), typeof(BossStrafeMovement), typeof(BossStrafeMovement), typeof(MirrorPlayerMovement), typeof(TeleportMovement) };
                Type[] attacks = { typeof(BashAttack), typeof(ClawAttack), typeof(SlashAttack), typeof(FireThrowerAttack), typeof(GunAttack), typeof(EnergyGunAttack), typeof(AxeAttack), typeof(DynamiteAttack) };
                CharacterSet.Frame[] noMotionFacing = { CharacterSet.Frame.Down, CharacterSet.Frame.Left, CharacterSet.Frame.Right, CharacterSet.Frame.Up };
                var movementsSeen = new bool[10];
                var attacksSeen = new bool[8];

                // Each shipped enemy definition is placed in its own fresh game at tile 10,5, one
                // tile apart vertically from the player at tile 10,6.
                foreach (int key in game.Engine.GameContentManager.EnemyDefinitionRepository.GetKeys())
                {
                    EnemyDefinition definition = game.Engine.GameContentManager.EnemyDefinitionRepository.GetContent(key);
                    GameData gameData = game.NewGame();
                    GameState state = gameData.GameState;
                    state.ActiveEnemies.Clear();
                    var enemy = new Enemy(definition, game.Engine.GameContentManager, state.Player.WorldPosition, gameData);
                    state.ActiveEnemies.Add(enemy);
                    PlaceAt(enemy, 10, 5);
                    PlaceAt(state.Player, 10, 6);
                    Assert.IsType(movements[definition.MovementKey], enemy.Movement);
                    Assert.IsType(attacks[definition.AttackKey], enemy.Attack);

                    INonPlayerCharacterMovement movement = enemy.Movement;
                    // Movement is removed for one update so the enemy attacks from where it
                    // stands, then restored for the movement check.
                    enemy.Movement = null;
                    enemy.Update(At(5));
                    enemy.Movement = movement;
                    Assert.True(state.ActiveWeaponSprites.Count > 0, definition.Name + " attacks");
                    attacksSeen[definition.AttackKey] = true;

                    string start = enemy.WorldPosition.ToString();
                    bool moved = false;
                    // Up to 300 updates 0.11 s apart, about 33 s of game time, stopping as soon as
                    // the printed position changes.
                    for (int i = 1; i <= 300 && !moved; i++)
                    {
                        state.Player.MovementPhysics.VelocityX = 4.5;
                        enemy.Update(At(5 + i * 0.11));
                        moved = enemy.WorldPosition.ToString() != start;
                    }
                    // Standing enemies must end up facing their key's direction; all other enemies
                    // must have moved.
                    if (definition.MovementKey < 4)
                    {
                        Assert.Equal(noMotionFacing[definition.MovementKey], enemy.CharacterSet.CurrentFrame);
                    }
                    else
                    {
                        Assert.True(moved, definition.Name + " moves");
                    }
                    movementsSeen[definition.MovementKey] = true;
                }
                // Every movement and attack type must occur among the shipped enemy definitions.
                Assert.All(movementsSeen, Assert.True);
                Assert.All(attacksSeen, Assert.True);

                GameData fight = game.NewGame();
                Enemy slime = fight.GameState.ActiveEnemies[0];
                // The slime at tile 5,4 is placed next to the player's starting tile; after its
                // attack's sprite updates, player health must be 100 - (4 - 1) = 97.
                PlaceAt(slime, 5, 4);
                slime.Update(At(5));
                fight.GameState.ActiveWeaponSprites[0].Update(At(5));
                Assert.Equal(100 - (4 - 1), fight.GameState.Player.CharacterStats.Health);
            });
        }

        [Fact]
        public void ADeadEnemyDropsItsItemsSetsItsVariableAndStaysGone()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                GameState state = gameData.GameState;
                // Enter moves the player onto map 1, cell 0,0, tile 3,5 and activates that cell,
                // loading its enemies, including the one that sets boss_dead when it dies.
                Enter(gameData, 1, 0, 0, 3, 5);
                Enemy boss = state.ActiveEnemies.Single(e => e.VariableToSetTrueUponDeath == "boss_dead");
                boss.CharacterStats.Health = 0;

                // One update with zero health removes the boss, starts its death sprite, drops two
                // items and sets boss_dead.
                gameData.Update(At(1));
                Assert.DoesNotContain(boss, state.ActiveEnemies);
                Assert.Contains(state.ActiveWeaponSprites, s => s is EnemyDeathSprite);
                Assert.Equal(2, state.ActiveItemSprites.Count);
                Assert.True(state.VariableState.GetVariable("boss_dead"));

                // Entering again rebuilds the cell with six enemies; killing the one hidden by
                // boss_dead must remove it and leave no item sprites.
                Enter(gameData, 1, 0, 0, 3, 5);
                Assert.Equal(6, state.ActiveEnemies.Count);
                state.ActiveEnemies.Single(e => e.HideIfVariableTrue == "boss_dead").CharacterStats.Health = 0;
                gameData.Update(At(2));
                Assert.DoesNotContain(state.ActiveEnemies, e => e.HideIfVariableTrue == "boss_dead");
                Assert.Empty(state.ActiveItemSprites);
            });
        }

        [Fact]
        public void PickingUpStacksWeaponsAndUsesConsumablesAtOnce()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                Player player = gameData.GameState.Player;
                // Item sprites placed on the player's own position are picked up on their first
                // update: item 0 in quantities 3 and 9, and item 4 with no quantity.
                var bombs = new ItemSprite(game.Engine.GameContentManager, game.Engine.RawContentManager, gameData, player.WorldPosition, 0, 3);
                var moreBombs = new ItemSprite(game.Engine.GameContentManager, game.Engine.RawContentManager, gameData, player.WorldPosition, 0, 9);
                var heart = new ItemSprite(game.Engine.GameContentManager, game.Engine.RawContentManager, gameData, player.WorldPosition, 4, null);

                bombs.Update(At(1));
                Assert.True(bombs.IsExpired);
                // Picking up 3 and then 9 of item 0 must give Slot2 a quantity of 10, not 12, so
                // the stack stops at 10.
                Assert.Equal(3, player.Inventory.Slot2.Quantity);
                moreBombs.Update(At(1));
                Assert.Equal(10, player.Inventory.Slot2.Quantity);

                player.CharacterStats.Health = 50;
                heart.Update(At(1));
                Assert.True(heart.IsExpired);
                // The item with no quantity is used at once, giving 10 health (50 to 60), and
                // nothing is stored in the inventory slots.
                Assert.Equal(60, player.CharacterStats.Health);
                Assert.Empty(player.Inventory.InventorySlots);
            });
        }

        [Fact]
        public void InventoryScreenSelectsAndSwapsItemsIntoSlots()
        {
            game.Run(() =>
            {
                GameData gameData = game.NewGame();
                Inventory inventory = gameData.GameState.Player.Inventory;
                // Item 0 ends up in Slot2, so only items 1 and 3 appear as InventoryItem controls,
                // and the first is selected when the screen opens.
                inventory.AddItem(game.Item(0), 5);
                inventory.AddItem(game.Item(1), 10);
                inventory.AddItem(game.Item(3), 2);
                game.Engine.ChangeScreen(Screen.ScreenType.Inventory);
                Screen screen = game.GetScreen(Screen.ScreenType.Inventory);
                InventoryItem[] items = screen.Controls.OfType<InventoryItem>().ToArray();
                Assert.Equal(2, items.Length);
                Assert.True(items[0].IsSelected);

                // The screen's private handlers are invoked by name through reflection, with their
                // arguments.
                Action<string, object[]> call = (name, args) => typeof(InventoryScreen).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, args);
                call("MoveSelectedItem", new object[] { 1 });
                Assert.True(items[1].IsSelected);
                // Setting a slot swaps items: the selected item 3 moves into Slot1 and the old
                // Slot1 item 2 takes its place in the list; SetSlot2 then swaps item 2 out for
                // item 0.
                call("SetSlot1", null);
                Assert.Equal(3, inventory.Slot1.Item.Key);
                Assert.Equal(2, inventory.InventorySlots[1].Item.Key);
                call("SetSlot2", null);
                Assert.Equal(2, inventory.Slot2.Item.Key);
                Assert.Equal(0, inventory.InventorySlots[1].Item.Key);

                // Two points of the drawn inventory screen must show these colours after the
                // swaps.
                Color[] pixels = game.Draw(screen);
                AssertColor(pixels, 330, 65, 240, 60, 60);
                AssertColor(pixels, 365, 65, 130, 130, 130);

                // With one item left, reopening the screen and moving the selection by -2 must
                // still select that item, key 1, so SetSlot1 puts it in Slot1.
                inventory.InventorySlots.RemoveAt(1);
                game.Engine.ChangeScreen(Screen.ScreenType.Inventory);
                call("MoveSelectedItem", new object[] { -2 });
                call("SetSlot1", null);
                Assert.Equal(1, inventory.Slot1.Item.Key);
            });
        }

        [Fact]
        public void GameMenuResumesSavesAndReturnsToTheMainMenu()
        {
            game.Run(() =>
            {
                game.NewGame();
                Screen menu = game.GetScreen(Screen.ScreenType.GameMenu);
                game.Engine.ChangeScreen(Screen.ScreenType.GameMenu);
                // Click presses at 60 s and updates at 60.5 s, after which Resume has returned to
                // the game screen.
                Click(menu, "Resume", 60);
                Assert.Equal(Screen.ScreenType.Game, game.ActiveScreen);

                // The old save file is removed first, so FileExists proves that this Save wrote
                // it.
                IsolatedStorageFile.GetUserStoreForApplication().DeleteFile("actiongame.sav");
                Click(menu, "Save", 61);
                Assert.True(IsolatedStorageFile.GetUserStoreForApplication().FileExists("actiongame.sav"));
                // saveResult is a private label, read through reflection to check the message
                // shown after saving.
                var label = (Label)typeof(GameMenuScreen).GetField("saveResult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
                Assert.Equal("Saved Successfully", label.Text);

                Click(menu, "Main Menu", 62);
                Assert.Null(game.Engine.GameData);
                Assert.Equal(Screen.ScreenType.MainMenu, game.ActiveScreen);
            });
        }

        [Fact]
        public void LoadGameRestoresTheSaveOrStartsANewGameWithoutOne()
        {
            game.Run(() =>
            {
                GameData saved = game.NewGame();
                Player player = saved.GameState.Player;
                // Tile 4,6 on map 1 is stored as pixel 128,224, which Load Game must restore along
                // with health, variables, Slot2 and the map's six enemies.
                Enter(saved, 1, 0, 0, 4, 6);
                player.CharacterStats.Health = 42;
                saved.GameState.VariableState.SetVariable("gate_open", true);
                player.Inventory.AddItem(game.Item(9), 7);
                Click(game.GetScreen(Screen.ScreenType.GameMenu), "Save", 70);

                Screen mainMenu = game.GetScreen(Screen.ScreenType.MainMenu);
                // Load Game must create a new GameData object rather than keep the saved one.
                Click(mainMenu, "Load Game", 71);
                GameData loaded = game.Engine.GameData;
                Assert.NotSame(saved, loaded);
                Assert.Equal("1 - 0,0 - 128,224", loaded.GameState.Player.WorldPosition.ToString());
                Assert.Equal(42, loaded.GameState.Player.CharacterStats.Health);
                Assert.True(loaded.GameState.VariableState.GetVariable("gate_open"));
                Assert.Equal(9, loaded.GameState.Player.Inventory.Slot2.Item.Key);
                Assert.Equal(7, loaded.GameState.Player.Inventory.Slot2.Quantity);
                Assert.Equal(6, loaded.GameState.ActiveEnemies.Count);
                Assert.Equal(Screen.ScreenType.Game, game.ActiveScreen);

                // With the save file gone, Load Game starts a new game instead, with the start
                // position and the three NPCs of the first cell.
                IsolatedStorageFile.GetUserStoreForApplication().DeleteFile("actiongame.sav");
                Click(mainMenu, "Load Game", 72);
                Assert.Equal("0 - 0,0 - 160,192", game.Engine.GameData.GameState.Player.WorldPosition.ToString());
                Assert.Equal(3, game.Engine.GameData.GameState.ActiveNonPlayerCharacters.Count);
            });
        }

        [Fact]
        public void NoHealthLeftShowsGameOverWithItsMusic()
        {
            game.Run(() =>
            {
                // Zero health makes the next game-screen update switch to the game-over screen and
                // its music.
                game.NewGame().GameState.Player.CharacterStats.Health = 0;
                game.Engine.ChangeScreen(Screen.ScreenType.Game);
                game.GetScreen(Screen.ScreenType.Game).Update(At(80));
                Assert.Equal(Screen.ScreenType.GameOver, game.ActiveScreen);
                Assert.Same(game.Engine.RawContentManager.SongRepository.GetContent("music\\gameover"), game.Engine.BackgroundMusic);

                Click(game.GetScreen(Screen.ScreenType.GameOver), "Main Menu", 81);
                Assert.Equal(Screen.ScreenType.MainMenu, game.ActiveScreen);
                Assert.Null(game.Engine.GameData);
            });
        }

        [Fact]
        public void AResizedWindowKeepsThePictureScaled()
        {
            game.Run(() =>
            {
                var resolution = game.Engine.Resolution;
                // A 1000 by 600 window keeps the 704:384 proportions: a width of 1000 fixes the
                // height at 1000 * 384 / 704 = 545.45, stored as 545, and the matrix scales by
                // 1000/704 and 545/384, both about 1.42.
                resolution.ActualWidth = 1000;
                resolution.ActualHeight = 600;
                resolution.Update();
                Assert.Equal(1000, resolution.Viewport.Width);
                Assert.Equal(545, resolution.Viewport.Height);
                Assert.Equal(1000f / 704, resolution.TransformationMatrix.M11, 3);
                Assert.Equal(545f / 384, resolution.TransformationMatrix.M22, 3);

                // Back at 704 by 384, the scale returns to 1.
                resolution.ActualWidth = 704;
                resolution.ActualHeight = 384;
                resolution.Update();
                Assert.Equal(1f, resolution.TransformationMatrix.M11, 3);
            });
        }

        [Fact]
        public void CloseEndsTheProgram()
        {
            game.Run(() =>
            {
                // Engine.Run only returns once the game loop ends, so the test passes only if
                // pressing Close exits it; the component is removed afterwards so it is not left
                // on the shared engine.
                game.Engine.ChangeScreen(Screen.ScreenType.MainMenu);
                var presser = new PressOnFirstUpdate(game.Engine, FindButton(game.GetScreen(Screen.ScreenType.MainMenu), "Close"));
                game.Engine.Components.Add(presser);
                game.Engine.Run();
                game.Engine.Components.Remove(presser);
            });
        }

        /// <summary>
        /// A game component that presses one button on its first update and throws if the loop is
        /// still running 20 s after the component was created, so the test fails instead of hanging
        /// when Close does not end the loop.
        /// </summary>
        private class PressOnFirstUpdate : GameComponent
        {
            private readonly Button button;
            private readonly Stopwatch watch = Stopwatch.StartNew();

            public bool Pressed { get; private set; }

            public PressOnFirstUpdate(Game engine, Button button) : base(engine)
            {
                this.button = button;
            }

            public override void Update(GameTime gameTime)
            {
                if (!Pressed)
                {
                    button.Press(gameTime);
                    Pressed = true;
                }
                if (watch.Elapsed.TotalSeconds > 20)
                {
                    throw new TimeoutException("Close did not end the game loop");
                }
            }
        }
    }
}
