namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 셀 데이터
    /// </summary>
    public class CStrategyQuoteCellData
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CStrategyQuoteCellData() { SolutionID = -1; }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="value"></param>
        public CStrategyQuoteCellData(object value)
            : this()
        {
            // This constructor leaves SolutionID at -1; only the two-argument one sets it.
            Value = value;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="value"></param>
        public CStrategyQuoteCellData(int sid, object value)
        {
            // This constructor skips this(), so SolutionID is exactly the given sid.
            SolutionID = sid;
            Value = value;
        }

        /// <summary>
        /// 솔루션 아이디 또는 데이터 버젼
        /// </summary>
        public int SolutionID
        {
            get;
            set;
        }

        /// <summary>
        /// 현재 열에 표시될 데이터
        /// </summary>
        public object Value
        {
            get;
            set;
        }
    }
}
