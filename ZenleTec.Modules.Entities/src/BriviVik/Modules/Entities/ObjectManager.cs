/*
 * Hands out pooled LayerGoodsSettingModel and GoodsSettingModel objects through one shared
 * instance. Each type has its own pool, created with a factory method and a size of 4000. A layer
 * object is returned with a goods setting from the second pool attached. Releasing it detaches
 * that setting before the layer object goes back to its pool.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using CyvaNix.Log;

namespace BriviVik.Modules.Entities
{
    public class ObjectManager
    {
        public static ObjectManager Instance
        {
            get { return instance; }
        }


        private static LayerGoodsSettingModel CreateLayerGoodsSetting()
        {
            return new LayerGoodsSettingModel();
        }

        public LayerGoodsSettingModel GetLayerGoodsSettingModel()
        {
            // When the pool yields null, the failure is logged with the pool's count and capacity,
            // and null is returned to the caller.
            LayerGoodsSettingModel layerGoodsSettingModel = LayerGoodsSettingPool.GetObject();
            if (null == layerGoodsSettingModel)
            {
                Logger.Error($"GetLayerGoodsSettingModel,LayerGoodsSettingPool.GetObject is NULL, Pool Count:{LayerGoodsSettingPool.Count}, Capacity:{LayerGoodsSettingPool.Capacity}");
                return null;
            }
            layerGoodsSettingModel.GoodsSetting = GetGoodsSettingModel();
            // One more attempt is made if the first goods setting is null. If that also fails, the
            // layer object is still returned, with a null GoodsSetting.
            if (null == layerGoodsSettingModel.GoodsSetting)
            {
                layerGoodsSettingModel.GoodsSetting = GetGoodsSettingModel();
            }
            return layerGoodsSettingModel;
        }

        public void ReleaseLayerGoodsSettingModel(LayerGoodsSettingModel layerGoodsSettingModel)
        {
            // Only the layer object is returned to its pool here. The detached GoodsSettingModel
            // is not passed to ReleaseGoodsSettingModel.
            layerGoodsSettingModel.GoodsSetting = null;
            LayerGoodsSettingPool.ReleaseObject(layerGoodsSettingModel);
        }

        private CNativeObjectPool<LayerGoodsSettingModel> LayerGoodsSettingPool { get; set; } = new CNativeObjectPool<LayerGoodsSettingModel>(CreateLayerGoodsSetting, 4000);


        public GoodsSettingModel GetGoodsSettingModel()
        {
            return GoodsSettingPool.GetObject();
        }

        public void ReleaseGoodsSettingModel(GoodsSettingModel goodsSettingModel)
        {
            GoodsSettingPool.ReleaseObject(goodsSettingModel);
        }

        private static GoodsSettingModel CreateGoodsSetting()
        {
            return new GoodsSettingModel();
        }

        public CNativeObjectPool<GoodsSettingModel> GoodsSettingPool { get; set; } = new CNativeObjectPool<GoodsSettingModel>(CreateGoodsSetting, 4000);

        private static ObjectManager instance = new ObjectManager();
    }
}
