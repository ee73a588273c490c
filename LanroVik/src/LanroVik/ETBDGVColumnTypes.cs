/*
 * Lists the column kinds a grid can use, from text box to link.
 */
namespace LanroVik
{
    public enum ETBDGVColumnTypes
    {
        Column_TextBox,
        Column_CheckBox,
        Column_ComboBox,
        Column_Button,
        Column_Image,
        Column_Link
        
    }
}
