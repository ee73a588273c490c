/*
 * Signature for events that carry custom sort arguments.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void CustomSortEventHandler(object sender, CustomSortEventArgs e); 
    
}
