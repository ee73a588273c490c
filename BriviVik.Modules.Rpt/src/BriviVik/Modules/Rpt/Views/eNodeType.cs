/*
 * Tells grand-total nodes apart from detail-data nodes.
 */
namespace BriviVik.Modules.Rpt.Views
{
    enum eNodeType
    {
        NodeType_Total,             //总合计
        NodeType_Detail,            //详细数据
    }
}
