namespace BriviVik.Modules.Services.Option
{
    /// <summary>
    /// 期权标的(如IF1712，CU1711)，按标的代码比较
    /// </summary>
    public class TargetInfo
    {
        public TargetInfo(string target)
        {
            this.Target = target;
        }

        public string Target { get; set; }

        public override bool Equals(object obj)
        {
            var info = obj as TargetInfo;
            return info != null && this.Target == info.Target;
        }

        public override int GetHashCode()
        {
            return this.Target == null ? 0 : this.Target.GetHashCode();
        }
    }
}
