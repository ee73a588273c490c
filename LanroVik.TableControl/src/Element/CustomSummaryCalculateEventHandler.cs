/*
 * Signature for events that carry custom summary calculation arguments.
 */
namespace LanroVik.TableControl.Element
{
    public delegate void CustomSummaryCalculateEventHandler(object sender, CustomSummaryCalculateArgs e); 
    
}
