/*
 * Wraps a CTacticsParameter with a selection flag and a tactic code for listing. Its str
 * properties read straight through to the wrapped parameter. Each constructor that is given a
 * parameter passes it through CTacticsParameter's copying constructor instead of keeping the given
 * reference.
 */
namespace ZenleTec.Modules.Entities.Tactic
{
    public class CTacticsParameterSelect
    {
        public CTacticsParameterSelect()
        {
            Parameter = new CTacticsParameter();
        }

        public CTacticsParameterSelect(CTacticsParameterSelect src)
        {
            IsOnlyNotes = src.IsOnlyNotes;
            strTacticCode = src.strTacticCode;
            bSelected = src.bSelected;
            Parameter = new CTacticsParameter(src.Parameter);
        }

        public CTacticsParameterSelect(string code, bool selected, CTacticsParameter parameter, bool onlyNote = false)
        {
            IsOnlyNotes = onlyNote;
            strTacticCode = code;
            bSelected = selected;
            Parameter = new CTacticsParameter(parameter);
        }

        public bool bSelected { get; set; }

        public string strShow
        {
            get { return Parameter.Name; }
        }

        public string strType
        {
            get { return Parameter.DataTypeDesc; }
        }

        public string strNotes
        {
            // IsOnlyNotes chooses Desc instead of Notes. It can only be set by the constructors,
            // where it defaults to false.
            get { return IsOnlyNotes ? Parameter.Desc : Parameter.Notes; }
        }

        public bool IsOnlyNotes { get; private set; }
        public string strTacticCode { get; set; }

        public CTacticsParameter Parameter { get; set; }
    }
}
