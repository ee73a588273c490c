using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 한줄 배열
    /// 들어온 순서에 맞춰 보관해야 정리가 가능함
    /// 순서를 맞추기 위해 queue/dictionary 1세트 3개로 보관하기로 함
    /// 정해진 순서대로 Queue를 가져가면서 Dictionary에서 찾아내 Output에 넣어주면 됨
    /// </summary>
    public class CStrategyQuoteRowData
    {
        /// <summary>
        /// -1 marks a row not yet tied to any solution.
        /// </summary>
        public CStrategyQuoteRowData() { SolutionID = -1; }

        /// <summary>
        /// 솔루션 아이디 또는 데이터 버젼
        /// </summary>
        public int SolutionID
        {
            get;
            set;
        }

        /// <summary>
        /// 들어온 순서에 맞춰 보관해야 정리가 가능함
        /// </summary>
        public Dictionary<string, CStrategyQuoteCellData> DtDatas
        {
            get;
            // Keyed by column name; display order comes from the owner's DtCols, not from this
            // dictionary.
            set;
        } = new Dictionary<string, CStrategyQuoteCellData>();
    }

}
