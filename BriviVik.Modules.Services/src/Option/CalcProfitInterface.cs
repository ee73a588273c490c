/*
 * Contract for option profit math: a breakeven point from S and P, and the profit at x for the
 * same S and P.
 */
using System.IO.Compression;
using Newtonsoft.Json.Linq;
using BriviVik.Modules.Services.DAL;
using CyvaNix.Common;
using static CyvaNix.Log.Logger;

namespace BriviVik.Modules.Services.Option
{
    public interface CalcProfitInterface
    {
        double BreakevenPoint(double S, double P);
        double Profit(double x, double S, double P);
    }
}
