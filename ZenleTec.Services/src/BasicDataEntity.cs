/*
 * Holds one code's latest numeric basic-data values and their timestamp; GetData returns 0 for any
 * index at or past the end of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;

namespace ZenleTec.Services
{
    public class BasicDataEntity
    {
        public long Timestamp { get; set; }
        List<double> datas;

        public BasicDataEntity()
        {

        }

        public void SetData(List<double> dValues)
        {
            datas = dValues;
        }

        public double GetData(int index)
        {
            if (index < datas.Count)
            {
                return datas[index];
            }
            return 0;
        }
    }
}
