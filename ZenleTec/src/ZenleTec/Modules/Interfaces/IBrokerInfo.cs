/*
 * Describes a broker by kind, identifier and display name, plus its software version as a torsafen
 * type.
 */
using System;
using torsafen;

namespace ZenleTec.Modules.Interfaces
{
    public interface IBrokerInfo
    {
        BrokerType Type { get; }

        string Id { get; }
        string Name { get; }

        NativeSoftVersion SoftVersion { get; }
    }
}
