/*
 * Names the kinds of attack that game content can refer to.
 */
namespace ActionGame.GameResources.Models
{
    public enum AttackTypes
    {
        Bash,
        Claw,
        Slash,
        FlameThrow,
        Gun,
        EnergyGun,
        Axe,
        Dynamite
    }
}
