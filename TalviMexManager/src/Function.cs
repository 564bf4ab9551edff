using System;
namespace TalviMex.Manager {
	/// <summary>
	/// Names of the functions the engine knows.
	/// </summary>
	public struct Function {
		public const string Mat = "mat";
		public const string El = "el";
		public const string Sin = "sin";
		public const string Cos = "cos";
		public const string Exp = "exp";
		public const string Ln = "ln";
	}
	public enum FunctionSection {
		Unknown
	}
}
