using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
/// <summary>
/// What to download: Position is 0, and KLine is 1 for bar data.
/// </summary>
public   enum EDownloadDataType
    {
        Position = 0,
        KLine = 1,
    }
}
