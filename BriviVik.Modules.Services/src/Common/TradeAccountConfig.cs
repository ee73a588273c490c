using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using torsafen;

namespace BriviVik.Modules.Services.Common
{
    /// <summary>
    /// 交易账户的自定义下单倍数，存于配置目录的TradeAccountConfig.json；未设置的账户倍数为1
    /// </summary>
    public class TradeAccountConfig
    {
        private readonly object lockObj = new object();
        private readonly string filePath = Path.Combine(ConfigurationManager.AppSettings["ConfigPath"], "TradeAccountConfig.json");
        private readonly Dictionary<string, double> multiples;
        private int updateCount;

        public TradeAccountConfig()
        {
            multiples = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(filePath))
                : new Dictionary<string, double>();
        }

        private static string GetKey(NativeTradeAccountID tradeAcc)
        {
            return tradeAcc.userId.id + "," + tradeAcc.tradeId;
        }

        public double GetUserDefineMultiple(NativeTradeAccountID tradeAcc)
        {
            lock (lockObj)
            {
                double multiple;
                return multiples.TryGetValue(GetKey(tradeAcc), out multiple) ? multiple : 1;
            }
        }

        public void SetUserDefineMultiple(NativeTradeAccountID tradeAcc, double multiple)
        {
            SetMulti(tradeAcc, multiple);
        }

        /// <summary>
        /// 在更新范围内只改内存，范围结束时一次写文件
        /// </summary>
        public void SetMulti(NativeTradeAccountID tradeAcc, double multiple)
        {
            lock (lockObj)
            {
                multiples[GetKey(tradeAcc)] = multiple;
                if (updateCount == 0)
                    Save();
            }
        }

        public UpdateScope CreateUpdateScope()
        {
            lock (lockObj)
            {
                updateCount++;
            }
            return new UpdateScope(this);
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, JsonConvert.SerializeObject(multiples, Formatting.Indented));
        }

        public class UpdateScope : IDisposable
        {
            private TradeAccountConfig config;

            internal UpdateScope(TradeAccountConfig config)
            {
                this.config = config;
            }

            public void Execute(Action action)
            {
                action();
            }

            public void Dispose()
            {
                if (config == null)
                    return;
                lock (config.lockObj)
                {
                    if (--config.updateCount == 0)
                        config.Save();
                }
                config = null;
            }
        }
    }
}
