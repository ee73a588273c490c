/*
 * m_MsgSpiID and m_DataSpiID start at -1, and the empty constructor leaves them unchanged.
 */
namespace torsafen
{
    /// <summary>
    /// 报单管理的包装类
    /// </summary>
    public partial class CNativeTradeManager
    {
        private int m_MsgSpiID = -1;

        private int m_DataSpiID = -1;

        public CNativeTradeManager()
        { }
    }
}
