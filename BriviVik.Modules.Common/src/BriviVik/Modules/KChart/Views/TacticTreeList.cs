/*
 * Builds the view models for a tactic tree. An item node holds an enable flag, a code, display
 * text and a list of child parameter nodes. Each parameter node wraps one parameter selection.
 * Items are built from a TacticItem or copied from another item node; a copy also copies each of
 * its parameter nodes.
 */
namespace BriviVik.Modules.KChart.Views
{
  public class TacticTreeItemModel : TacticBaseModel
  {
    public TacticTreeItemModel(TacticTreeItemModel src) : base(src)
    {
      StrategyEnable = src.StrategyEnable;
      Code = src.Code;
      Desc = src.Desc;
      Params = new System.Collections.ObjectModel.ObservableCollection<TacticTreeParamModel>();
      // Each child is rebuilt through its own copy constructor, so the copy's list holds new node
      // objects instead of the source's.
      foreach (TacticTreeParamModel cParams in src.Params)
        Params.Add(new TacticTreeParamModel(cParams));
    }

    public TacticTreeItemModel(ZenleTec.Modules.Entities.Insert.TacticItem item, bool useNameDesc = false, bool nameAndCode = false, bool enable = true)
              : base(item)
    {
      StrategyEnable = enable;
      Code = item.Code;
      // For tactic name "A" and code "1": with useNameDesc and nameAndCode the result is "A 1";
      // with useNameDesc alone it is "A". In every other case, including a null or empty name, it
      // is "1".
      Desc = (useNameDesc && (!string.IsNullOrEmpty(item.Tactic?.Name)) && nameAndCode
              ? item.Tactic.Name + " " + item.Code
              : (useNameDesc && (!string.IsNullOrEmpty(item.Tactic?.Name))
                  ? item.Tactic.Name : item.Code));
      Params = new System.Collections.ObjectModel.ObservableCollection<TacticTreeParamModel>();
    }

    public bool StrategyEnable {
      get { return GetProperty(() => StrategyEnable); }
      set { SetProperty(() => StrategyEnable, value); }
    }
    public string Code {
      get { return GetProperty(() => Code); } 
      set { SetProperty(() => Code, value); }
    }
    public string Desc {
      get { return GetProperty(() => Desc); }
      set { SetProperty(() => Desc, value); }
    }
    public System.Collections.ObjectModel.ObservableCollection<TacticTreeParamModel> Params {
      get;
      set;
    }
    public void AddParam(ZenleTec.Modules.Entities.Tactic.CTacticsParameterSelect param)
    {
      // The first selection passed in is stored on the item itself. Each later one becomes a child
      // node, built with the item's DataObject.
      if (TacticsParameterSelect == null) TacticsParameterSelect = param;
      else Params.Add(new TacticTreeParamModel(DataObject, param));
    }
  }

  public class TacticTreeParamModel : TacticBaseModel
  {
    public TacticTreeParamModel(TacticTreeParamModel src) : base(src)
    {
    }
    public TacticTreeParamModel(ZenleTec.Modules.Entities.Insert.TacticItem item, ZenleTec.Modules.Entities.Tactic.CTacticsParameterSelect select)
              : base(item)
    {
      TacticsParameterSelect = select;
    }
  }
}
