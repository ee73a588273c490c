/*
 * Holds one shared CNativeTradeHelperManager, built eagerly in a static readonly field and
 * returned by Instance, which carries a pointer to a native ITradeHelperManager.
 */
namespace torsafen
{
    #region 独立出frame lib
    public partial class CNativeTradeHelperManager
    {
        private static readonly CNativeTradeHelperManager m_refClass = new CNativeTradeHelperManager();

        #region 属性

        public static CNativeTradeHelperManager Instance
        {
            get { return m_refClass; }
        }

        #endregion 属性


        unsafe private ITradeHelperManager* m_pTradeHelper;
    }
    #endregion 独立出frame lib
}
