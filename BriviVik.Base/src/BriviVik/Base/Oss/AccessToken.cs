namespace BriviVik.Base.Oss
{
    /// <summary>
    /// The (encrypted) credentials and place of an object store, in the order
    /// Create_Encrypted_Oss_Service takes them.
    /// </summary>
    public class AccessToken
    {
        public AccessToken(string accessKeyId, string accessKeySecret, string endpoint, string bucket)
        {
            AccessKeyId = accessKeyId;
            AccessKeySecret = accessKeySecret;
            Endpoint = endpoint;
            Bucket = bucket;
        }

        public string AccessKeyId { get; }

        public string AccessKeySecret { get; }

        public string Endpoint { get; }

        public string Bucket { get; }
    }
}
