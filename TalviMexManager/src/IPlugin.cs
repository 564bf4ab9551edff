/*
 * Contracts for plug-ins. Each plug-in lists its dependences and has an Initialize step. A
 * file-type plug-in also lists the file types it handles; each type has a description, its
 * extensions and a behavior, and Save is the only behavior defined. The hosts shown call
 * Initialize before reading FileTypesHandled.
 */
using System;
namespace TalviMex.Manager {
	public interface IPlugin {
		AssemblyInfo[] Dependences { get; }
		void Initialize();
	}
	public interface IPluginHandleFileTypes : IPlugin, IDisposable {
		FileType[] FileTypesHandled { get; }
	}
	public enum FileBehavior {
		Save
	}
	public class FileType {
		private string description;
		/// <summary>
		/// The hosts compare these with a lower-cased extension that includes the dot, such as
		/// ".html".
		/// </summary>
		private string[] extensions;
		private FileBehavior behavior;
		public string Description {
			get {
				return this.description;
			}
		}
		public string[] Extensions {
			get {
				return this.extensions;
			}
		}
		public FileBehavior Behavior {
			get {
				return this.behavior;
			}
		}
		public FileType(string description, string[] extensions, FileBehavior behavior) {
			this.description = description;
			this.extensions = extensions;
			this.behavior = behavior;
		}
	}
}
