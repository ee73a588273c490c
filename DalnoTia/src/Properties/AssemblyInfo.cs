using System.Reflection;

// The trademark that VersionHelper.StartUpdate hands the updater, which keeps only the client processes whose exe carries it.
[assembly: AssemblyTrademark("示例交易终端")]
