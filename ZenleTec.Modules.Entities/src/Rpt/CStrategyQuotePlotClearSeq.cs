namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// Clear 영역 정보
    /// </summary>
    public class CStrategyQuotePlotClearSeq
    {
        public int? BeginRowSeq
        {
            get;
            set;
        }

        public int? EndRowSeq
        {
            get;
            set;
        }

        public int? BeginColSeq
        {
            get;
            set;
        }

        public int? EndColSeq
        {
            get;
            set;
        }

        /// <summary>
        /// 모든 값이 있는지 여부 체크
        /// </summary>
        public bool IsAllHasValue()
        {
            // A range counts only when all four bounds are present.
            return BeginRowSeq.HasValue
                && EndRowSeq.HasValue
                && BeginColSeq.HasValue
                && EndColSeq.HasValue;
        }

        /// <summary>
        /// 시퀀스 번호가 아니면
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static bool IsNotSeq(int? num)
        {
            // num must have a value; a null throws.
            return num.Value < 1;
        }
    }
}
