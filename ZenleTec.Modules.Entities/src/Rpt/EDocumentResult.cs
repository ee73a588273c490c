/*
 * Result of a document dialog: Cancel is 0, OK is 1.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EDocumentResult
    {
        Cancel = 0,
        OK = 1
    }
}
