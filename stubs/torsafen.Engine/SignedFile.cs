// Stand-in for the native engine's signed strategy files (the C++ half of torsafen is not here): the export
// with extended info that workspaces and plans are saved in, and its reading back. The file is XML: the export
// flag, remark and author, the extended info and each exported strategy with its text; a signature (the
// stand-in's string encryption of the body's SHA-256) tells a file changed outside the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace torsafen
{
    internal static class SignedFile
    {
        private static string Signature(XElement body)
        {
            using (var sha = SHA256.Create())
                return Module1.Encrypt(Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(body.ToString(SaveOptions.DisableFormatting)))));
        }

        internal static NativeError Write(string file, List<CNativeStrategyKey> keys, string extInfo, NativeExportSetting setting)
        {
            var body = new XElement("body",
                new XAttribute("flag", setting == null ? 0 : setting.flag),
                new XAttribute("desc", setting?.desc ?? string.Empty),
                // Only a signed export (shared with others) names its author; the user's own files (workspaces, plans) name none.
                new XAttribute("author", setting != null && (setting.flag & (int)NativeOptionExportType.EOption_Signed) != 0 ? StrategyStore.UserName : string.Empty),
                new XElement("ext", extInfo ?? string.Empty));
            foreach (var key in keys ?? new List<CNativeStrategyKey>())
            {
                var e = StrategyStore.Find(key);
                if (e == null)
                    return new NativeError(NativeErrCode.EN_NOT_EXIST, "策略不存在: " + key.strName);
                body.Add(new XElement("strategy", new XAttribute("type", e.Key.type), new XAttribute("code", e.Key.strName),
                    new XAttribute("name", e.Name ?? string.Empty), new XAttribute("remark", e.Remark ?? string.Empty), new XAttribute("returnType", e.ReturnType), e.Content));
            }
            new XElement("signed", new XAttribute("signature", Signature(body)), body).Save(file);
            return new NativeError();
        }

        /// <summary>Reads the file's setting and extended info; body is null when it can't be read or its signature fails.</summary>
        internal static NativeError Read(string file, ref string extInfo, ref NativeImportSetting setting, out XElement body)
        {
            body = null;
            XElement root;
            try
            {
                // Read through a stream: a path string would be taken as a URI, its backslashes turned into folders.
                using (var stream = System.IO.File.OpenRead(file))
                    root = XElement.Load(stream);
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "无法读取签名文件: " + ex.Message);
            }
            var b = root.Element("body");
            if (root.Name != "signed" || b == null || (string)root.Attribute("signature") != Signature(b))
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "签名文件已损坏或不是签名文件");
            body = b;
            extInfo = (string)b.Element("ext");
            setting = new NativeImportSetting { flag = (int)b.Attribute("flag"), desc = (string)b.Attribute("desc"), author = (string)b.Attribute("author"), accountList = new List<string>() };
            return new NativeError(NativeErrCode.EN_OK, string.Empty); // no note: the client takes any note as the file's fault
        }

        /// <summary>The strategies of a file read, held apart from the store until they are imported.</summary>
        internal static List<StrategyStore.Entry> Strategies(XElement body, string author)
        {
            return body.Elements("strategy").Select(x => new StrategyStore.Entry
            {
                Key = new CNativeStrategyKey { author = string.IsNullOrEmpty(author) ? StrategyStore.UserName : author, strName = (string)x.Attribute("code"), type = (NativeStrategyType)Enum.Parse(typeof(NativeStrategyType), (string)x.Attribute("type")) },
                Name = (string)x.Attribute("name"),
                Remark = (string)x.Attribute("remark"),
                ReturnType = (NativeTBLReturnType)Enum.Parse(typeof(NativeTBLReturnType), (string)x.Attribute("returnType")),
                Content = x.Value,
            }).ToList();
        }
    }
}
