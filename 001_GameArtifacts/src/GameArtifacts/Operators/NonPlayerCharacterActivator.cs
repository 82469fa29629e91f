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

        public bool ActivateNonPlayerCharacter(NonPlayerCharacterDefinition.Activation activationType)
        {
            Player player = gameData.GameState.Player;
            Rectangle playerArea = player.GetDamageCollisionArea();
            int distanceToCheck = 16;

            if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingDown1)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingDown2)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingDown3)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingDown4)
            {
                playerArea.Y += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingUp1)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingUp2)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingUp3)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingUp4)
            {
                playerArea.Y -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingRight1)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingRight2)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingRight3)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingRight4)
            {
                playerArea.X += distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingLeft1)
            {
                playerArea.X -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingLeft2)
            {
                playerArea.X -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingLeft3)
            {
                playerArea.X -= distanceToCheck;
            }
            else if (player.CharacterSet.CurrentFrame == CharacterSet.Frame.WalkingLeft4)
            {
                playerArea.X -= distanceToCheck;
            }

            foreach (NonPlayerCharacter npc in gameData.GameState.ActiveNonPlayerCharacters)
            {
                if (npc.ActivationType == activationType)
                {
                    if (npc.GetActivationCollisionArea().Intersects(playerArea))
                    {
                        gameData.GameState.ActivatedNonPlayerCharacter = npc;
                        gameData.GameState.ActivatedPlotItem = null;
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
