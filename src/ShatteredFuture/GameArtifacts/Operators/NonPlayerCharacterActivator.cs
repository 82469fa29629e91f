/*
 * Finds the non-player character the player is facing. ActivateNonPlayerCharacter takes the
 * player's damage collision rectangle and shifts it 16 units in the direction of the current
 * animation frame. It then picks the first active character of the requested activation type whose
 * activation area overlaps that probe. The chosen character becomes
 * GameState.ActivatedNonPlayerCharacter with no current plot item, which is the starting point
 * PlotRunner.GoToNextItem works from.
 */
using ActionGame.GameResources.Models;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Characters;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators
{
    public class NonPlayerCharacterActivator
    {
        GameData gameData;

        public NonPlayerCharacterActivator(GameData gameData)
        {            
            this.gameData = gameData;
        }

        /// <summary>
        /// Returns true and records the character when a match is found. Otherwise it returns false
        /// and leaves the activated character unchanged.
        /// </summary>
        public bool ActivateNonPlayerCharacter(NonPlayerCharacterDefinition.Activation activationType)
        {
            Player player = gameData.GameState.Player;
            // Rectangle is an XNA value type, so shifting this copy does not move the player's own
            // collision area.
            Rectangle playerArea = player.GetDamageCollisionArea();
            // Example: with the player's area at Y = 100 and an Up frame, the probe sits at Y =
            // 84. A frame that matches none of the sixteen cases leaves the probe on the player's
            // own area.
            int distanceToCheck = 16;

            if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Down)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Down_1)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Down_2)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Down_3)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Up)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Up_1)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Up_2)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Up_3)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Right)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Right_1)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Right_2)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Right_3)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Left)
            {
                playerArea.X -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Left_1)
            {
                playerArea.X -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Left_2)
            {
                playerArea.X -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.Left_3)
            {
                playerArea.X -= distanceToCheck;
            }

            // Characters are checked in list order, so when two of them overlap the probe, the one
            // added to the list earlier wins.
            foreach (NonPlayerCharacter npc in gameData.GameState.ActiveNonPlayerCharacters)
            {
                if (npc.ActivationType == activationType)
                {
                    if (npc.GetActivationCollisionArea().Intersects(playerArea))
                    {
                        gameData.GameState.ActivatedNonPlayerCharacter = npc;
                        // Clearing the plot item makes the next GoToNextItem call begin from the
                        // start of this character's plot.
                        gameData.GameState.ActivatedPlotItem = null;
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
