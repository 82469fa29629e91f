/*
 * Names the ways a character can move, from standing still facing a direction to random, strafing,
 * mirroring and teleporting.
 */
namespace ActionGame.GameResources.Models
{
    public enum MovementTypes
    {
        NoMotion_Down,
        NoMotion_Left,
        NoMotion_Right,
        NoMotion_Up,
        SlowRandom,
        FastRandom,
        BossStrafeFaceLeft,
        BossStrafeFaceRight,
        MirrorPlayer,
        Teleport
    }
}
