using System.Linq;
using System.Collections.Generic;
using torsafen;
using BriviVik.Modules.Entities;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 툴바의 컨트롤
    /// 이전과 같으면 내용은 넣지 않고 이벤트만 던지면 되므로 갱신하지 않음
    /// </summary>
    public class CStrategyToolBarCtrl
    {
        /// <summary>
        /// 이벤트 키
        /// </summary>
        public string CtrlKey
        {
            get;
            set;
        }

        /// <summary>
        /// 이벤트
        /// </summary>
        public string CtrlEvent
        {
            get;
            set;
        }

        /// <summary>
        /// 이벤트 타입
        /// </summary>
        public NativeTBPlotItemType PlotType
        {
            get;
            set;
        }

        /// <summary>
        /// 컨틀롤 타입
        /// </summary>
        public PlotControlType ControlType
        {
            get;
            set;
        }

        /// <summary>
        /// 컨트롤 기본 선택 항목
        /// </summary>
        public int CtrlSelectIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 컨트롤 항목
        /// </summary>
        public List<string> CtrlValues
        {
            get;
            set;
        }

        /// <summary>
        /// 이 컨트롤을 생성한 이벤트 소스
        /// </summary>
        public List<string> CreateSources
        {
            get;
            set;
        }

        /// <summary>
        /// get data key
        /// </summary>
        /// <returns></returns>
        public string GetStrKey()
        {
            // Event and key together identify a control; two controls with the same key on
            // different events stay apart.
            return CtrlEvent + "@" + CtrlKey;
        }

        /// <summary>
        /// compare data
        /// </summary>
        /// <param name="src">Operand</param>
        /// <returns></returns>
        public bool EqualTypeAndValues(CStrategyToolBarCtrl src)
        {
            // Only the type and item set are compared; key, event, selection and sources are not.
            if (PlotType != src.PlotType)
            {
                return false;
            }
            if (CtrlValues.Count != src.CtrlValues.Count)
            {
                return false;
            }

            // Order is ignored, and with equal counts duplicates can still pass, e.g. {a,a,b}
            // against {a,b,b}.
            return CtrlValues.All(c => src.CtrlValues.Contains(c));
        }

        /// <summary>
        /// CreateSources에 추가
        /// </summary>
        /// <param name="lsCreateSources">소스 전체</param>
        public void CheckAddSources(List<string> lsCreateSources)
        {
            // Keeps CreateSources free of duplicates; CreateSources must already be non-null.
            foreach (var item in lsCreateSources)
            {
                if (CreateSources.Contains(item))
                {
                    continue;
                }
                CreateSources.Add(item);
            }
        }
    }
}
