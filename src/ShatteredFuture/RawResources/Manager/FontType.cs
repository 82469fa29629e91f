/*
 * Font choices; each member's name becomes the last part of its font's content name.
 */
namespace ActionGame.RawResources.Manager
{
    public enum FontType
    {
        UiControl
    }
}
