/*
 * Models a trading unit group. StockUnitGoodsModel holds an optional Main goods entry, a list of
 * Childs, tactics, relations and a running count of designed trading units. Each StockGoodsModel
 * is either a single goods item or a plate, and its StockPlateGoodsModel holds the plate's goods
 * and a layer-create flag that decides how many units the plate adds. Assigning GoodsSetting looks
 * up CodeType, while RefreshDesc derives the bindable Code, Abbr, term and date strings, so it
 * must run after the setting or data range changes. New IDs come from ReadNextSeq as the largest
 * existing ID plus one, and ReadGoodsDic maps layer or ID keys to models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using System.Xml.Serialization;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using CyvaNix.Common;
using BriviVik.Modules.Model;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// 品种图层的布局模式，直接使用数据组的数据
    /// 单图层
    ///（1）名称：单图层
    ///（2）描述：整个平台只有「一个品种图层」。商品在单图层内显示品种布局
    /// 多图层
    ///（1）名称：多图层
    ///（2）描述：整个平台会有多个图层，每个图层显示一个品种布局的商品
    ///区别： 各自创建的单元个数不同，数据组回调个数也是不同
    /// 
    /// <summary>
    /// 品种
    /// </summary>
    public class StockPlateGoodsModel
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public StockPlateGoodsModel()
        {
            QuoteType = null; //解决序列化文件写入列表数据报错误
            // New plates default to Multi, so UnitCount reports 1 until the flag is changed.
            LayerCreateFlag = ELayerCreateFlag.Multi;
            PlateGoodsList = new List<StockGoodsModel>();
        }

        /// <summary>
        /// 复制构造方法
        /// </summary>
        /// <param name="src"></param>
        public StockPlateGoodsModel(StockPlateGoodsModel src)
        {

            QuoteType = src.QuoteType;
            LayerCreateFlag = src.LayerCreateFlag;


            // The list is new but holds the same StockGoodsModel references. Adding or removing in
            // the copy leaves src alone, but editing an element affects both.
            PlateGoodsList = new List<StockGoodsModel>();
            PlateGoodsList.AddRange(src.PlateGoodsList);
        }
        /// <summary>
        /// 添加品种商品
        /// </summary>
        /// <param name="stockGoodsModel"></param>
        public void Add(StockGoodsModel stockGoodsModel)
        {
            PlateGoodsList.Add(stockGoodsModel);
        }

        /// <summary>
        /// 清空品种商品
        /// </summary>
        public void Clear()
        {
            PlateGoodsList.Clear();
        }

        /// <summary>
        /// 品种个数
        /// </summary>
        public int Count { get { return PlateGoodsList.Count; } }

        /// <summary>
        /// 品种创建的单元个数
        /// </summary>
        public int UnitCount
        {
            get
            {
                // Multi always counts as one unit; Single counts one per goods. For example, 4
                // goods give 4 with Single and 1 with Multi, and an empty Single plate gives 0.
                if (LayerCreateFlag == ELayerCreateFlag.Multi)
                    return 1;
                return PlateGoodsList.Count;
            }
        }

        /// <summary>
        /// 栏目 和品种
        /// </summary>
        [XmlElement]
        public QuotesType QuoteType { get; set; }
        /// <summary>
        /// 图层创建类型
        /// </summary>
        [XmlElement]
        public ELayerCreateFlag LayerCreateFlag { get; set; }


        /// <summary>
        /// 品种商品列表
        /// </summary>
        [XmlIgnore]
        public List<StockGoodsModel> PlateGoodsList { get; set; }

        /// <summary>
        /// 获取图层创建的描述
        /// </summary>
        /// <returns></returns>
        public string ReadLayerCreateFlagDesc()
        {
            // Values other than Single, including unrecognised ones, produce the same multi-layer
            // text as Multi.
            switch (LayerCreateFlag)
            {
                case ELayerCreateFlag.Single:
                    return "单图层";
                case ELayerCreateFlag.Multi:
                    return "多图层";
                default:
                    return "多图层";
            }
        }

    }



    /// <summary>
    /// 交易品种
    /// </summary>
    public class StockGoodsModel : BindableBase
    {
        /// <summary>
        /// Backs GoodsSetting. RefreshDesc and ChageDataRangeSetting read it directly and treat
        /// null as having no setting.
        /// </summary>
        [XmlIgnore]
        private GoodsSettingModel m_GoodsSetting;

        /// <summary>
        /// 构造方法
        /// </summary>
        public StockGoodsModel()
        {
            // The GoodsSetting setter runs here, so CodeType is looked up at once. RefreshDesc is
            // not called, so Code, Abbr and the dates stay unset until someone calls it.
            Expand = false;
            GoodsSetting = new GoodsSettingModel();
            LastPrice = 0.0;
            GoodsType = eScreenGoodsType.Goods;
            // -1 is the starting LayerID. ReadGoodsDic and UpdateGoodsSettingModel key on LayerID,
            // so a model never given a layer is matched as -1.
            LayerID = -1;
            Plate = new StockPlateGoodsModel();
            Childs = new List<StockGoodsModel>();

        }
        /// <summary>
        /// 交易单元商品
        /// </summary>
        /// <param name="goodsSettingModel"></param>
        public StockGoodsModel(GoodsSettingModel goodsSettingModel)
            : this(goodsSettingModel, eScreenGoodsType.Goods, null, ELayerCreateFlag.Multi)
        {

        }
        /// <summary>
        /// 交易单元商品
        /// </summary>
        /// <param name="goodsSettingModel"></param>
        /// <param name="goodsType"></param>
        /// <param name="plate"></param>
        /// <param name="LayerCreateFlag"></param>
        public StockGoodsModel(GoodsSettingModel goodsSettingModel, eScreenGoodsType goodsType, QuotesType plate, ELayerCreateFlag LayerCreateFlag)
        {
            Expand = false;

            // The stored setting is the one built by GoodsSettingModel's constructor from the
            // caller's model, not the caller's instance. It goes through the setter, so CodeType
            // is looked up.
            GoodsSetting = new GoodsSettingModel(goodsSettingModel);

            LastPrice = 0.0;
            GoodsType = goodsType;
            // A plate wrapper is created even for plain goods. Its QuoteType is the plate
            // argument, which is null from the single-argument constructor.
            Plate = new StockPlateGoodsModel() { QuoteType = plate, LayerCreateFlag = LayerCreateFlag };

            LayerID = -1;
            Childs = new List<StockGoodsModel>();
            // Runs last because it reads GoodsType and Plate, which are set above.
            RefreshDesc();
        }
        /// <summary>
        /// 复制构造方法
        /// </summary>
        /// <param name="src"></param>
        public StockGoodsModel(StockGoodsModel src)
        {
            Expand = src.Expand;
            Plate = new StockPlateGoodsModel(src.Plate);
            GoodsType = src.GoodsType;
            // A null source setting becomes a fresh default, so the copy always has a non-null
            // GoodsSetting.
            GoodsSetting = (src.GoodsSetting == null) ? new GoodsSettingModel() : new GoodsSettingModel(src.GoodsSetting);
            RefreshDesc();
            // These callbacks are shared by reference, so both copies notify the same handlers.
            // OnClearFormularLayerAction is not carried over.
            OnQuoteAction = src.OnQuoteAction;
            OnTermAction = src.OnTermAction;
            OnRangeAction = src.OnRangeAction;
            OnDataProgressAction = src.OnDataProgressAction;
            OnUpdatePlateGoodsListAction = src.OnUpdatePlateGoodsListAction;
            OnStatusUpdateNotifyAction = src.OnStatusUpdateNotifyAction;
            OnLayerSettingNotifyAction = src.OnLayerSettingNotifyAction;

            ID = src.ID;
            LayerID = src.LayerID;
            // LastPrice is reset rather than copied. UpdateTime, BarCount, Progress and the
            // position counts are not copied and keep their defaults.
            LastPrice = 0.0d;
            Childs = new List<StockGoodsModel>();

            // Children are rebuilt from their setting, type and plate fields only. Each rebuilt
            // child has LayerID -1, the default ID, an empty plate goods list, no grandchildren
            // and no callbacks. AdddChild may also reorder them.
            foreach (var c in src.Childs)
                AdddChild(new StockGoodsModel(c.GoodsSetting, c.GoodsType, c.Plate.QuoteType, c.Plate.LayerCreateFlag));
        }

        /// <summary>
        /// 交易单元设置
        /// </summary>
        [XmlElement]
        public GoodsSettingModel GoodsSetting
        {
            get { return m_GoodsSetting; }
            set
            {
                m_GoodsSetting = value;
                // Requires a value whose DataRangeSetting.DataRange can be read. It does not call
                // RefreshDesc, so callers refresh the display strings themselves.
                CodeType = GoodsPropertyService.Instance.GetCodeTypeByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                LastPrice = 0.0;
            }
        }

        /// <summary>
        /// 品种
        /// </summary>
        [XmlElement]
        public StockPlateGoodsModel Plate { get; set; }


        /// <summary>
        /// 交易商品类型
        /// </summary>
        [XmlAttribute]
        public eScreenGoodsType GoodsType { get; set; }

        /// <summary>
        /// 组合的商品
        /// </summary>
        [XmlArray("Childs")]
        [XmlArrayItem("C")]
        public List<StockGoodsModel> Childs { get; set; }

        /// <summary>
        /// 添加子商品
        /// </summary>
        /// <param name="stockGoodsModel"></param>
        public void AdddChild(StockGoodsModel stockGoodsModel)
        {
            // Keeps non-user children ahead of user children. A user item is appended; any other
            // item goes before the first user child. For example, [P1, U1, U2] plus P2 gives [P1,
            // P2, U1, U2].
            if (stockGoodsModel.Source == eTradeGoodsSource.User)
                Childs.Add(stockGoodsModel);
            else
            {
                int index = -1;
                for (int i = 0; i < Childs.Count; i++)
                    if (Childs[i].Source == eTradeGoodsSource.User)
                    {
                        index = i;
                        break;
                    }
                if (index == -1)
                    Childs.Add(stockGoodsModel);
                else
                    Childs.Insert(index, stockGoodsModel);
            }
        }
        /// <summary>
        /// 读取下一个序列
        /// </summary>
        /// <returns></returns>
        public int ReadNextSeq()
        {
            // Each candidate defaults to 1 when its list is empty. Goods use the largest child ID
            // plus one. Plates take the larger of the child-based and plate-goods-based values;
            // for example, child IDs 2 and 5 with plate goods IDs 3 and 7 give max(6, 8) = 8.
            int IDIndex = 1;
            if (GoodsType == eScreenGoodsType.Goods)
            {
                if (Childs.Count != 0)
                    IDIndex = Childs.Max(c => c.ID) + 1;
            }
            else
            {
                int index = 1;
                if (Childs.Count != 0)
                    index = Childs.Max(c => c.ID) + 1;

                if (Plate.PlateGoodsList.Count != 0)
                    IDIndex = Plate.PlateGoodsList.Max(c => c.ID) + 1;

                IDIndex = Math.Max(IDIndex, index);

            }

            return IDIndex;
        }

        /// <summary>
        /// 品种来源
        /// </summary>
        [XmlIgnore]
        public eTradeGoodsSource Source
        {
            // When no setting is present, the model reports Plate as its source.
            get { return GoodsSetting != null ? this.GoodsSetting.Source : eTradeGoodsSource.Plate; }
        }



        /// <summary>
        /// 上一次价格
        /// </summary>
        [XmlIgnore]
        public double LastPrice { get; set; }


        /// <summary>
        /// 状态更新完成
        /// </summary>
        [XmlIgnore]
        public Action<int, NativeAutoTradeStatus> OnStatusUpdateNotifyAction { get; set; }

        /// <summary>
        /// 数据进度
        /// </summary>
        [XmlIgnore]
        public Action<NativeTradeUnitSourceData> OnDataProgressAction { get; set; }

        /// <summary>
        /// 行情回调
        /// </summary>
        [XmlIgnore]
        public Action<StockUnitActionGoodsItem> OnQuoteAction { get; set; }

        /// <summary>
        /// 周期改变
        /// </summary>
        [XmlIgnore]
        public Action<string> OnTermAction { get; set; }

        /// <summary>
        /// 取值范围改变
        /// </summary>
        [XmlIgnore]
        public Action<uint, string, string> OnRangeAction { get; set; }


        /// <summary>
        /// 会刷新界面按钮状态
        /// </summary>
        [XmlIgnore]
        public Action OnUpdatePlateGoodsListAction { get; set; }
        /// <summary>
        ///清空当前的指标
        /// </summary>
        [XmlIgnore]
        public Action OnClearFormularLayerAction { get; set; }


        /// <summary>
        /// 图层回调
        /// </summary>
        [XmlIgnore]
        public Action<List<LayerGoodsSettingModel>, NativeStrategyTradeSetting> OnLayerSettingNotifyAction { get; set; }


        /// <summary>
        /// 修改GoodsSettingSetting 对象
        /// </summary>
        /// <param name="index"></param>
        /// <param name="layerId"></param>
        /// <param name="goodsSettingModel"></param>
        /// <returns></returns>
        public bool UpdateGoodsSettingModel(int index, int layerId, GoodsSettingModel goodsSettingModel)
        {
            // Checks this model's own LayerID first, then the first child with that LayerID. It
            // returns false only when neither matches. Descriptions are not refreshed here.
            if (LayerID == layerId)
                GoodsSetting = goodsSettingModel;
            else
            {
                var td = Childs.Find(c => c.LayerID == layerId);
                if (td == null)
                    return false;
                td.GoodsSetting = goodsSettingModel;
            }
            return true;
        }
        /// <summary>
        /// 是否展开
        /// </summary>
        [XmlAttribute]
        public bool Expand { get; set; }

        /// <summary>
        /// 改变数据范围的设置
        /// </summary>
        /// <param name="datarangesetting"></param>
        public void ChageDataRangeSetting(DataRangeSetting datarangesetting)
        {
            // With no current setting there is nothing to change, so this is a no-op.
            if (m_GoodsSetting == null)
                return;
            m_GoodsSetting.DataRangeSetting = datarangesetting;
            RefreshDesc();
        }

        /// <summary>
        /// 刷新描述
        /// </summary>
        public void RefreshDesc()
        {
            // With no setting, every display and position field is blanked, and the method returns
            // before reading GoodsType or Plate.
            if (m_GoodsSetting == null)
            {
                Code = string.Empty;
                Abbr = string.Empty;
                CodeType = string.Empty;
                TermDesc = string.Empty;
                StartDate = string.Empty;
                EndDate = string.Empty;
                BarCount = 0;
                Progress = string.Empty;
                PositionLong = 0;
                PositionShort = 0;
                UpdateTime = string.Empty;
                return;
            }
            if (GoodsType == eScreenGoodsType.Goods)
            {
                // For single goods, Code is the Goods value of the setting's goods key.
                Code = m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods;

                string codeType = string.Empty;
                Abbr = GoodsPropertyService.Instance.GetCodeNameByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey, ref codeType);
                // When the lookup reports a non-empty code type through the ref parameter, the
                // looked-up name is discarded and Abbr shows the raw Code instead.
                if (!string.IsNullOrEmpty(codeType))
                {
                    Abbr = Code;
                }
            }
            else
            {
                // For plates, Code joins the quote type's NativeSecDataID and the layer flag text
                // with an underscore. For example, an id of 12 with Single gives "12_单图层".
                // Plate.QuoteType must be non-null here.
                Code = string.Format("{0}_{1}", Plate.QuoteType.NativeSecDataID, Plate.ReadLayerCreateFlagDesc());
                Abbr = Plate.QuoteType.Title;
            }

            // Writes the derived name back into the setting, so RefreshDesc changes the
            // GoodsSettingModel as well as this model.
            m_GoodsSetting.GoodsName = Abbr;
            TermDesc = m_GoodsSetting.DataRangeSetting.DataRange.TermDesc;
            StartDate = NormalCommon.DateTimeToSecFormatString(m_GoodsSetting.DataRangeSetting.SampleStartDate);
            EndDate = NormalCommon.DateTimeToSecFormatString(m_GoodsSetting.DataRangeSetting.SampleEndDate);
            // CodeType is looked up again because the data range may have changed since the
            // GoodsSetting setter last ran.
            CodeType = GoodsPropertyService.Instance.GetCodeTypeByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey);

        }

        /// <summary>
        /// ID is the key used by StockUnitGoodsModel's ReadGoodsDic and ReadNextSeq. LayerID is the
        /// key used by this class's ReadGoodsDic and UpdateGoodsSettingModel; the two are assigned
        /// independently.
        /// </summary>
        public int ID { get; set; }
        public int LayerID { get; set; }


        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get { return GetProperty<string>(() => Code); }
            set { SetProperty<string>(() => Code, value); }
        }
        /// <summary>
        /// 简拼
        /// </summary>
        public string Abbr
        {
            get { return GetProperty<string>(() => Abbr); }
            set { SetProperty<string>(() => Abbr, value); }
        }

        /// <summary>
        /// 周期描述
        /// </summary>
        public string TermDesc
        {
            get { return GetProperty<string>(() => TermDesc); }
            set { SetProperty<string>(() => TermDesc, value); }
        }


        /// <summary>
        /// 所属的代码类型
        /// </summary>
        [XmlIgnore]
        public string CodeType { get; set; }

        /// <summary>
        /// Serialized as attributes. RefreshDesc fills both from the setting's sample start and end
        /// dates, formatted by NormalCommon.DateTimeToSecFormatString.
        /// </summary>
        [XmlAttribute]
        public string StartDate
        {
            get { return GetProperty<string>(() => StartDate); }
            set { SetProperty<string>(() => StartDate, value); }
        }
        [XmlAttribute]
        public string EndDate
        {
            get { return GetProperty<string>(() => EndDate); }
            set { SetProperty<string>(() => EndDate, value); }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        [XmlAttribute]
        public string UpdateTime
        {
            get { return GetProperty<string>(() => UpdateTime); }
            set { SetProperty<string>(() => UpdateTime, value); }
        }


        /// <summary>
        /// 数据个数
        /// </summary>
        [XmlAttribute]
        public uint BarCount
        {
            get { return GetProperty<uint>(() => BarCount); }
            set { SetProperty<uint>(() => BarCount, value); }
        }

        /// <summary>
        /// 数据进度
        /// </summary>
        [XmlIgnore]
        public string Progress
        {
            get { return GetProperty<string>(() => Progress); }
            set { SetProperty<string>(() => Progress, value); }
        }


        /// <summary>
        /// 多头数量
        /// </summary>
        [XmlAttribute]
        public Int64 PositionLong
        {
            get { return GetProperty<Int64>(() => PositionLong); }
            set { SetProperty<Int64>(() => PositionLong, value); }
        }

        /// <summary>
        /// 空头数量
        /// </summary>
        [XmlAttribute]
        public Int64 PositionShort
        {
            get { return GetProperty<Int64>(() => PositionShort); }
            set { SetProperty<Int64>(() => PositionShort, value); }
        }

        /// <summary>
        /// 按交易单元组 读取子商品
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, StockGoodsModel> ReadGoodsDic(int plateindex)
        {
            Dictionary<int, StockGoodsModel> goodsDic = new Dictionary<int, StockGoodsModel>();

            // Goods: this model and each child are keyed by LayerID. Dictionary.Add throws on a
            // repeated key, such as two children both still at -1.
            if (GoodsType == eScreenGoodsType.Goods)
            {
                goodsDic.Add(LayerID, this);
                foreach (StockGoodsModel stockGoodsModel in Childs)
                    goodsDic.Add(stockGoodsModel.LayerID, stockGoodsModel);
            }
            else
            {
                // Plates: the plate model itself is not included. It adds one plate goods
                // (plateindex below Count) or all of them (-1), then the children. An
                // already-present LayerID is skipped, so the first model with that LayerID wins,
                // and plateindex >= Count adds no plate goods.
                if (plateindex != -1)// -1 代表全部品种商品
                {
                    if (plateindex < Plate.Count)
                    {
                        var plateGoods = Plate.PlateGoodsList[plateindex];
                        if (!goodsDic.ContainsKey(plateGoods.LayerID))
                            goodsDic.Add(plateGoods.LayerID, plateGoods);
                    }
                }
                else
                {
                    foreach (StockGoodsModel plateGoods in Plate.PlateGoodsList)
                        if (!goodsDic.ContainsKey(plateGoods.LayerID))
                            goodsDic.Add(plateGoods.LayerID, plateGoods); 
                }


                foreach (StockGoodsModel stockGoodsModel in Childs)
                    if (!goodsDic.ContainsKey(stockGoodsModel.LayerID))
                        goodsDic.Add(stockGoodsModel.LayerID, stockGoodsModel);

            }
            return goodsDic;
        }
    }





    /// <summary>
    /// 交易单元组
    /// </summary>
    public class StockUnitGoodsModel
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public StockUnitGoodsModel()
        {
            // Each new unit gets a fresh GUID string. The copy constructor keeps the source's
            // RefUnitID, so a copy shares its identity.
            RefUnitID = Guid.NewGuid().ToString();
            SeqModel = new StockGoodsSeqModel();
            // Main defaults to an empty goods model. The two-argument constructor may replace it
            // with null.
            Main = new StockGoodsModel();
            Childs = new List<StockGoodsModel>();
            Tactics = new ScreenTacticsGroupCollection();
            TacticsGroupRelations = new ScreenGoodsAndTacticsRelation();
            ProgramTradeSetting = new CProgramTradeSetting();
        }
        /// <summary>
        /// 交易单元商品组
        /// </summary>
        /// <param name="goodsSettingModel"></param>
        /// <param name="group"></param>
        public StockUnitGoodsModel(GoodsSettingModel goodsSettingModel, string group)
            : this()
        {
            Group = group;
            // A null setting leaves Main null, so GoodsCount does not count it and ReadGoodsDic,
            // ConvertToTradeUnit and GetStringGoodsAndTerm skip it.
            if (goodsSettingModel != null)
            {
                Main = new StockGoodsModel(goodsSettingModel);
            }
            else
            {
                Main = null;
            }

        }

        /// <summary>
        /// 复制构造方法
        /// </summary>
        /// <param name="src"></param>
        /// <param name="onlyCopyUserLayer"></param>
        public StockUnitGoodsModel(StockUnitGoodsModel src, bool onlyCopyUserLayer = false)
        {
            // This constructor does not chain to the default one. DesignTradeUnitCount,
            // RunTradeUnitCount and CompleteTradeUnitCount are not copied and start at 0.
            Group = src.Group;
            RefUnitID = src.RefUnitID;
            SeqModel = new StockGoodsSeqModel(src.SeqModel);
            OnDataGroupProgressNotifyAction = src.OnDataGroupProgressNotifyAction;
            if (src.Main != null)
            {
                // With onlyCopyUserLayer set, a user-source Main becomes an empty default model
                // rather than null. Otherwise Main goes through the StockGoodsModel copy
                // constructor.
                Main = onlyCopyUserLayer && src.Main.Source == eTradeGoodsSource.User ? new StockGoodsModel() : new StockGoodsModel(src.Main);
            }
            else
            {
                Main = null;
            }
            Childs = new List<StockGoodsModel>();
            foreach (var c in src.Childs)
            {
                // With onlyCopyUserLayer set, user-source children are left out of the copy. All
                // others are copied with the StockGoodsModel copy constructor.
                if (onlyCopyUserLayer && c.Source == eTradeGoodsSource.User)
                    continue;

                Childs.Add(new StockGoodsModel(c));
            }

            // Tactics is not serialized, so a deserialized unit has only the collection created in
            // the default constructor. Copies get one built from the source's.
            Tactics = new ScreenTacticsGroupCollection(src.Tactics);
            TacticsGroupRelations = new ScreenGoodsAndTacticsRelation(src.TacticsGroupRelations);
            ProgramTradeSetting = new CProgramTradeSetting(src.ProgramTradeSetting);
        }


        /// <summary>
        /// 品种&amp;交易单元 的 无论启用关闭序号（全局维护）
        /// </summary>
        [XmlElement]
        public StockGoodsSeqModel SeqModel { get; set; }
        /// <summary>
        /// 单元标识（交易单元的唯一标识）
        /// </summary>
        [XmlAttribute]
        public string RefUnitID { get; set; }
        /// <summary>
        /// 备注（交易单元组的备注）
        /// </summary>
        [XmlAttribute]
        public string Group { get; set; }

        /// <summary>
        /// XML主图K线对象
        /// </summary>
        [XmlElement]
        public StockGoodsModel Main { get; set; }

        /// <summary>
        /// XML图层k线对象
        /// </summary>
        [XmlArray("Childs")]
        [XmlArrayItem("C")]
        public List<StockGoodsModel> Childs { get; set; }


        /// <summary>
        /// 公式模板（公式模板列表）
        /// </summary>
        [XmlIgnore]
        public ScreenTacticsGroupCollection Tactics { get; set; }
        /// <summary>
        /// 公式组合（交易单元与公式组合之间的关系表）
        /// </summary>
        [XmlElement]
        public ScreenGoodsAndTacticsRelation TacticsGroupRelations { get; set; }
        /// <summary>
        /// 程序交易设置（每个交易单元的程序交易记录信息）
        /// </summary>
        [XmlElement]
        public CProgramTradeSetting ProgramTradeSetting { get; set; }

        /// <summary>
        /// 状态更新通知委托
        /// </summary>
        [XmlIgnore]
        public Action<StockDataGroupProgressEventArgs> OnDataGroupProgressNotifyAction { get; set; }

        /// <summary>
        /// 刷新状态
        /// </summary>
        public void RefreshStatus()
        {
            // Reports a reset state: current 0 of DesignTradeUnitCount, not running. Nothing
            // happens when no handler is attached.
            OnDataGroupProgressNotifyAction?.Invoke(new StockDataGroupProgressEventArgs()
            {
                Current = 0,
                Total = DesignTradeUnitCount,
                IsRunning = false
            });
        }



        /// <summary>
        /// 商品数量
        /// </summary>
        [XmlIgnore]
        public int GoodsCount
        {
            get
            {
                var goodsCount = 0;
                // Main counts as one even when it is an empty default model. Each child counts as
                // one, whatever a plate's UnitCount is.
                if (Main != null) goodsCount++;
                goodsCount += Childs.Count;
                return goodsCount;
            }
        }

        /// <summary>
        /// 交易单元个数
        /// </summary>
        [XmlIgnore]
        public int DesignTradeUnitCount { get; set; }
        /// <summary>
        /// 总的运行触发的交易单元数量  
        /// </summary>
        [XmlIgnore]
        public int RunTradeUnitCount { get; set; }

        /// <summary>
        /// 已触发的交易单元数量
        /// </summary>
        int completeTradeUnitCount;
        /// <summary>
        /// 已经触发的交易单元数量
        /// </summary>
        [XmlIgnore]
        public int CompleteTradeUnitCount
        {
            get
            {

                return completeTradeUnitCount;
            }
            set
            {
                // Values above RunTradeUnitCount are ignored silently, so RunTradeUnitCount must
                // be set first. For example, with Run 5, setting 6 keeps the previous value.
                if (value > RunTradeUnitCount)
                    return;
                completeTradeUnitCount = value;
            }
        }


        /// <summary>
        /// 修改GoodsSettingSetting 对象
        /// </summary>
        /// <param name="index"></param>
        /// <param name="layerId"></param>
        /// <param name="goodsSettingModel"></param>
        /// <returns></returns>
        public bool UpdateGoodsSettingModel(int index, int layerId, GoodsSettingModel goodsSettingModel)
        {
            // Index 0 addresses Main and index n addresses Childs[n - 1]. layerId is stored into
            // ID, not LayerID. For example, with 2 children, index 2 updates Childs[1] and index 3
            // returns false.
            if (index == 0)
            {
                if (Main == null)
                    Main = new StockGoodsModel(goodsSettingModel);
                Main.GoodsSetting = goodsSettingModel;
                Main.ID = layerId;
                Main.RefreshDesc();
            }
            else
            {
                if (Childs.Count < index)
                    return false;
                var td = Childs[index - 1];
                td.GoodsSetting = goodsSettingModel;
                td.ID = layerId;
                td.RefreshDesc();
            }

            return true;
        }

        /// <summary>
        /// 主图代码加周期，用于判断是否相同
        /// </summary>
        /// <returns></returns>
        public string GetStringGoodsAndTerm()
        {
            if (Main == null)
                return string.Empty;
            // Code comes from the last RefreshDesc and the term from DataRange.TermDescEx, giving
            // "Code_TermDescEx". Two units with equal strings count as the same goods and term.
            return string.Format("{0}_{1}", Main.Code, Main.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
        }


        /// <summary>
        /// 转化为交易单元对象
        /// </summary>
        /// <returns></returns>
        public TradeUnitModel ConvertToTradeUnit(bool onlyUserLayer = false)
        {
            // Main's setting is always included. With onlyUserLayer set, only user-source children
            // are added after it.
            TradeUnitModel tradeUnit = new TradeUnitModel();
            if (this.Main != null)
            {
                tradeUnit.Goods.Add(new TradeGoodsModel(Main.GoodsSetting));
            }
            foreach (StockGoodsModel good in this.Childs)
            {
                if (onlyUserLayer && good.Source != eTradeGoodsSource.User)
                    continue;
                tradeUnit.Goods.Add(new TradeGoodsModel(good.GoodsSetting));
            }
            return tradeUnit;
        }


        /// <summary>
        /// 读取品种或者 单位化图层ID的k线数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, StockGoodsModel> ReadGoodsDic()
        {
            // Keyed by ID. Dictionary.Add throws on a repeated ID, for example a default Main with
            // ID 0 and a child that also has ID 0.
            Dictionary<int, StockGoodsModel> goodsDic = new Dictionary<int, StockGoodsModel>();

            if (Main != null)
                goodsDic.Add(Main.ID, Main);
            foreach (var stockGoodsModel in this.Childs)
                goodsDic.Add(stockGoodsModel.ID, stockGoodsModel);
            return goodsDic;
        }



        /// <summary>
        /// 交易单元数
        /// </summary>
        /// <param name="stockGoodsModel">添加的商品类型，交易商品，品种商品</param>
        /// <returns></returns>
        public bool AddStockGoodsModel(StockGoodsModel stockGoodsModel)
        {
            // A plate adds its current UnitCount, for example 3 for a Single plate with 3 goods or
            // 1 for Multi. Other goods add 1. The return value is always false.
            if (stockGoodsModel.GoodsType == eScreenGoodsType.Plate)
                DesignTradeUnitCount += stockGoodsModel.Plate.UnitCount;
            else
                DesignTradeUnitCount += 1;
            this.Childs.Add(stockGoodsModel);
            return false;
        }

        /// <summary>
        /// 去除某个K线
        /// </summary>
        /// <param name="stockGoodsModel"></param>
        public void RemoveStockGoodsModel(StockGoodsModel stockGoodsModel)
        {
            // Subtracts the plate's current UnitCount, so it balances AddStockGoodsModel only if
            // that count has not changed since the add. The count drops even if the model is not
            // in Childs. Notification happens before the removal.
            if (stockGoodsModel.GoodsType == eScreenGoodsType.Plate)
                DesignTradeUnitCount -= stockGoodsModel.Plate.UnitCount;
            else
                DesignTradeUnitCount -= 1;
            RefreshStatus();
            this.Childs.Remove(stockGoodsModel);
        }
        /// <summary>
        /// 去除某个K线
        /// </summary>
        /// <param name="index"></param>
        public StockGoodsModel RemoveStockGoodsModel(int index)
        {
            // An index at or past the end returns null and changes nothing. Otherwise the model is
            // removed first, and the count is adjusted and reported after.
            if (index >= Childs.Count)
                return null;
            var model = Childs[index];
            this.Childs.RemoveAt(index);
            if (model.GoodsType == eScreenGoodsType.Plate)
                DesignTradeUnitCount -= model.Plate.UnitCount;
            else
                DesignTradeUnitCount -= 1;
            RefreshStatus();
            return model;
        }



        /// <summary>
        /// 获得一个图层的序列号
        /// </summary>
        /// <returns></returns>
        public int ReadNextSeq()
        {

            // Only Childs are considered, not Main. For example, child IDs 1 and 4 give 5, and no
            // children give 1.
            int IDIndex = 1;
            if (Childs.Count != 0)
                IDIndex = Childs.Max(c => c.ID) + 1;

            return IDIndex;
        }




    }


}
