using System.Collections.Generic;
using System.Linq;
using torsafen;

namespace BriviVik.Common.Quote
{
    /// <summary>
    /// 合约的标记(1-10号, 按编号存于 Marks)与备注
    /// </summary>
    public class CodeCommentEntity
    {
        public long CodeID { get; set; }

        public List<string> Marks { get; set; } = new List<string>();

        public string Remark { get; set; }

        /// <summary>
        /// index 从1起; 未设的标记为空串
        /// </summary>
        public string GetMark(int index)
        {
            return Marks != null && index >= 1 && index <= Marks.Count ? Marks[index - 1] ?? string.Empty : string.Empty;
        }

        public void SetMark(int index, string content)
        {
            if (Marks == null)
            {
                Marks = new List<string>();
            }
            while (Marks.Count < index)
            {
                Marks.Add(string.Empty);
            }
            Marks[index - 1] = content;
        }
    }

    /// <summary>
    /// 已读入的合约标记备注, 按合约ID
    /// </summary>
    public static class CodeCommentManager
    {
        internal static readonly Dictionary<long, CodeCommentEntity> Comments = new Dictionary<long, CodeCommentEntity>();

        /// <summary>
        /// 无记录时为 null
        /// </summary>
        public static CodeCommentEntity GetCodeComment(long codeId)
        {
            lock (Comments)
            {
                return Comments.TryGetValue(codeId, out var comment) ? comment : null;
            }
        }
    }

    /// <summary>
    /// 合约标记备注的读写, 存于用户设置目录的 CodeComment.xml
    /// </summary>
    public static class CodeMarkHelper
    {
        public static string GetCodeCommentFile()
        {
            return $"{SystemConfig.TBUserSettingsFile}\\CodeComment.xml";
        }

        /// <summary>
        /// 登录后读入
        /// </summary>
        public static void LoadCodeComments()
        {
            var list = Serializer.XmlDeserializerFromFile<List<CodeCommentEntity>>(GetCodeCommentFile());
            lock (CodeCommentManager.Comments)
            {
                CodeCommentManager.Comments.Clear();
                list?.ForEach(x => CodeCommentManager.Comments[x.CodeID] = x);
            }
        }

        /// <summary>
        /// 各合约的标记备注; 无记录的给新建的空记录(保存后才记下)
        /// </summary>
        public static List<CodeCommentEntity> GetCodeComments(List<long> codeIds)
        {
            return codeIds.Select(x => CodeCommentManager.GetCodeComment(x) ?? new CodeCommentEntity { CodeID = x }).ToList();
        }

        /// <summary>
        /// 记下这些记录并写盘
        /// </summary>
        public static void SaveCodeComments(List<CodeCommentEntity> comments)
        {
            List<CodeCommentEntity> all;
            lock (CodeCommentManager.Comments)
            {
                comments.ForEach(x => CodeCommentManager.Comments[x.CodeID] = x);
                all = CodeCommentManager.Comments.Values.ToList();
            }
            Serializer.XmlSerializerToFile(all, GetCodeCommentFile(), System.Text.Encoding.Unicode);
        }

        /// <summary>
        /// 把这些合约的 index 号标记设为 content
        /// </summary>
        public static void SetCodeMark(List<NativeCodeID> codeIds, int index, string content)
        {
            SetMark(codeIds.Select(x => x.id).ToList(), index, content);
        }

        public static void SetCodeMarkContent(long codeId, int index, string content)
        {
            SetMark(new List<long> { codeId }, index, content);
        }

        private static void SetMark(List<long> codeIds, int index, string content)
        {
            var comments = GetCodeComments(codeIds);
            comments.ForEach(x => x.SetMark(index, content));
            SaveCodeComments(comments);
        }

        /// <summary>
        /// 合约名后所显的星号: 已设的标记(1-10号)各一个"*"
        /// </summary>
        public static string GetMarkStarStr(long codeId)
        {
            var comment = CodeCommentManager.GetCodeComment(codeId);
            int count = Enumerable.Range(1, 10).Count(i => comment != null && !string.IsNullOrEmpty(comment.GetMark(i)));
            return new string('*', count);
        }
    }
}
