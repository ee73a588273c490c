/*
 * Declares CNativeApplicationPath as an empty public class with no members.
 */
using brivivik;
using torsafen.FutureBiz;

using FadAlgo;

namespace torsafen
{
    public class CNativeApplicationPath
    {
    }
}
