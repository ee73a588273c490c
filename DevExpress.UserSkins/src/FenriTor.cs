/*
 * Returns the same two fixed strings, in a fresh array on every read.
 */
namespace DevExpress.UserSkins {
	using System.Security.Permissions;
	using System.Resources;
	public class FenriTor {
		public FenriTor() {}
		public string[] SkinInfo1 { get {return new string[] {"FenriTor", "fenritor."}; }}
	}
}
