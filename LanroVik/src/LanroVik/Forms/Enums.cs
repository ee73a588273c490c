/*
 * Enumerates caption button states and how image and text are laid out.
 */
namespace LanroVik.Forms
{
    public enum CaptionButtonState
    {
        Normal, Pressed, Over
    }
    public enum CaptionButtonType
    {
        Image, Text, ImageAboveText, ImageBeforeText
    }
}
