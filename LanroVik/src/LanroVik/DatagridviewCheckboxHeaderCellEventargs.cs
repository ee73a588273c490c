/*
 * Declares two delegates with the same signature, each receiving only a boolean state.
 */
namespace LanroVik
{
    public delegate void DatagridviewcheckboxHeaderEventHander(bool state);
    public delegate void DatagridviewcheckboxHeaderEventHanderDouble(bool state);
}
