/*
 * Declares the lifecycle and commands of a document module. It is initialised from a workspace
 * layout and tracks active, save-prompt and file-name state. It changes or inserts goods, switches
 * terms and charts, splits the screen by EOrientation and opens its setting dialogs. Save, SaveAs
 * and Close each return a bool, so callers can tell whether the action completed.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces
{
    public interface IDocumentModule
    {
        string Key { get;}
        string Caption { get; }

        bool IsActive { get; set; }
        bool IsAskedSave { get; set; }

        string FileName { get; set; }

        EChartFunction ChartFunction { get; set; }

        CGoodsTerm ActiveGoodsTerm { get; set; }

        void Init(CWorkSpaceLayout layout);
        void Update();
        void SplitScreen(EOrientation o);
        void SwitchChart();
        void ChangeGoodsTerm(CGoodsTerm e);
        void ChangeGoods(List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> goodslist);
		void InsertGoods(List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> goodslist);
		void InsertTactics(List<CFuncModel> tacticlist);
        bool Save();
        bool SaveAs();
        bool Close();

        void ShowPageSettingDialog();
        void ShowGoodsSettingDialog();
        void ShowTradingSettingDialog();
        void ShowTacticsSettingDialog();

        void EnableAutoTrade();
    }
}
